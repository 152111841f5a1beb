namespace Soldetix.Raldalor
{
    /// <summary>
    /// Kept as hand-written constants in each library because referencing a shared assembly would
    /// create circular dependencies.
    /// </summary>
    internal static class RaldalorVersion
    {
        // have to create this file manual for all libraries, otherwise we are creating circular dependencies
        private const string DefaultVersion = "1.5.0.0";

        // VERSION
        internal const string VerTypes    = "1.5.0.0";
        /// <summary>
        /// All libraries currently share one version; update these together.
        /// </summary>
        internal const string VerCore     = "1.5.0.0";
        internal const string VerData     = "1.5.0.0";
        internal const string VerFramework= "1.5.0.0";
        internal const string VerWin32    = "1.5.0.0";
        internal const string VerSerial   = "1.5.0.0";
    }
}

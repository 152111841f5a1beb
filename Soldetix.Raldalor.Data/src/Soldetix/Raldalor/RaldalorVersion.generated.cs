namespace Soldetix.Raldalor {

    /// <summary>
    /// Version information.
    /// </summary>
    /// <remarks>
    /// Buildnumbers are where Mercurial revision numbers are substituted in when packages are built.
    /// </remarks>
    internal static class RaldalorVersion
    {
        /// <summary>
        /// All version constants share one value here. Build numbers are substituted into this
        /// generated file when packages are built, so hand edits can be overwritten.
        /// </summary>
        private const string DefaultVersion = "1.5.0.0";

        /// <remarks>
        /// This member is an internal utility for assemblies
        /// </remarks>
        internal const string VerTypes = "1.5.0.0";
        
        /// <remarks>
        /// Thw Bugfix/patch revision number defines the release level.
        /// Bugfix/patch is zero for blessed or otherwise codelocks.
        /// </remarks>
        internal const string VerCore = "1.5.0.0";
        
        /// <remarks>
        /// Thw Bugfix/patch revision number defines the release level.
        /// Bugfix/patch is zero for blessed or otherwise codelocks.
        /// </remarks>
        internal const string VerData = "1.5.0.0";
        
        /// <remarks>
        /// Thw Bugfix/patch revision number defines the release level.
        /// Bugfix/patch is zero for blessed or otherwise codelocks.
        /// </remarks>
        internal const string VerFramework = "1.5.0.0";
        
        /// <remarks>
        /// Thw Bugfix/patch revision number defines the release level.
        /// Bugfix/patch is zero for blessed or otherwise codelocks.
        /// </remarks>
        internal const string VerWin32 = "1.5.0.0";
        
        /// <remarks>
        /// This member is an internal utility for assemblies
        /// </remarks>
        internal const string VerSerial = "1.5.0.0";
    }
}

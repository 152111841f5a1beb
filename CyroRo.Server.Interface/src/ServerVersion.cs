namespace CyroRo.Server
{
    /// <summary>
    /// Represents version of server parts. Each part separately has its own
    /// version.
    /// </summary>
    internal static class ServerVersion
    {
        /// <summary>
        /// Every server part currently shares this version; change a single constant below to
        /// version one part on its own.
        /// </summary>
        const string DefaultVersion = "1.5.0.0";
        
        internal const string VerInterface = DefaultVersion;
        internal const string VerLogicSu = DefaultVersion;
        internal const string VerDbManager = DefaultVersion;
        internal const string VerDatabase = DefaultVersion;
    }
}

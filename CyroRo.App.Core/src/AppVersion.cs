/*
 * Defines four version constants that all share one private default string, so they always match.
 */
namespace CyroRo.App
{
    internal static class AppVersion
    {
        private const string DefaultVersion = "1.5.0.0";
        internal const string VerExe = DefaultVersion;
        internal const string VerCore = DefaultVersion;
        internal const string VerClient = DefaultVersion;
        internal const string VerOld = DefaultVersion;
    }
}

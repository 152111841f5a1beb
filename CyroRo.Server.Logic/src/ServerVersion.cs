/*
 * Holds component version strings as compile-time constants; every one, including the private
 * default, currently has the same value.
 */
namespace CyroRo.Server {
    internal static class ServerVersion {
        internal const string VerInterface = "1.5.0.0";
        internal const string VerLogicSu = "1.5.0.0";

        internal const string VerDbManager = "1.5.0.0";
        internal const string VerDatabase = "1.5.0.0";

        private const string DefaultVersion = "1.5.0.0";
    }
}

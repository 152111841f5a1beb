/*
 * Groups compile-time version strings for the server components; all four component constants and
 * the private default hold one value.
 */
namespace CyroRo.Server
{
    internal static class ServerVersion
    {
        private const string DefaultVersion = "1.5.0.0";

        internal const string VerInterface = "1.5.0.0";
        internal const string VerLogicSu = "1.5.0.0";
        internal const string VerDbManager = "1.5.0.0";
        internal const string VerDatabase = "1.5.0.0";
   }
}

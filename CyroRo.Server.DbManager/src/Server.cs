namespace CyroRo.Server
{
    // 1. increment version string here and in AssemblyInfo.cs in all projects
    // 2. include legacy conversion code if needed

    #region SERVER VERISON

    internal static class ServerVersion
    {
        /// <summary>
        /// Keep every constant here equal to the version in AssemblyInfo.cs in all projects.
        /// </summary>
        private const string DefaultVersion = "1.5.0.0";

        internal const string VerInterface = "1.5.0.0";
        /// <summary>
        /// Interface and logic versions must agree on minor and build, or they are treated as
        /// mismatched.
        /// </summary>
        internal const string VerLogicSu = "1.5.0.0"; // interface and logic must match on minor and build
        internal const string VerDbManager = "1.5.0.0";
        internal const string VerDatabase = "1.5.0.0";
    }

    #endregion
}

namespace CyroRo.Server.V10
{
    /// <summary>
    /// Column size limits for the V10 schema; the record setters check strings against them.
    /// </summary>
    internal static class MaxFieldLength
    {
        internal const int PrjDescription = 255;
        internal const int PrjName = 32;
        internal const int TaskDescription = 255;
        internal const int TaskName = 48;
        internal const int ActivityDescription = 255;
        internal const int CurrDescription = 50;
    }
}

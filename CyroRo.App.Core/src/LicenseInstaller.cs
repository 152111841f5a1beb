namespace CyroRo.App
{
    using System;
    using System.IO;
    using Soldetix.Raldalor;

    /// <summary>
    /// Installs, checks and deletes the private (per user) and shared (all users) licence files.
    /// </summary>
    /// <remarks>
    /// No means to verify a licence ships with this build, so no licence text is installed and a
    /// licence file that is present is reported as not verifiable.
    /// </remarks>
    public static class LicenseInstaller
    {
        #region "Types"
        /// <summary>
        /// Status of one licence file.
        /// </summary>
        public sealed class LicenseStatus
        {
            internal LicenseStatus(int errNumber, string errMessage, bool hasFile)
            {
                IsError = true;
                ErrNumber = errNumber;
                ErrMessage = errMessage;
                LicenseData = null;
                HasFile = hasFile;
            }

            public bool IsError { get; private set; }
            public int ErrNumber { get; private set; }
            public string ErrMessage { get; private set; }
            public LicenseCenter.LicenseData LicenseData { get; private set; }
            public bool HasFile { get; private set; }
        }
        #endregion

        #region "Error numbers"
        /// <summary>No licence file is installed.</summary>
        private const int ErrNoFile = 1;

        /// <summary>The licence file cannot be verified.</summary>
        private const int ErrNotVerifiable = 2;
        #endregion

        #region "Methods"
        public static LicenseStatus GetLicenseStatusPrivate()
        {
            return GetLicenseStatus(LocationManager.FileLicenseUser);
        }

        public static LicenseStatus GetLicenseStatusShared()
        {
            return GetLicenseStatus(LocationManager.FileLicenseShared);
        }

        private static LicenseStatus GetLicenseStatus(string licenseFile)
        {
            if (!File.Exists(licenseFile))
            {
                return new LicenseStatus(ErrNoFile, ExceptionFactoryResx.Lic_NoFile, false);
            }

            return new LicenseStatus(ErrNotVerifiable, ExceptionFactoryResx.Lic_NotVerifiable, true);
        }

        /// <summary>
        /// A licence is verified before it is written, so every text is refused here.
        /// </summary>
        public static void InstallPrivateLicense(string licenseText)
        {
            throw ExceptionFactory.Lic_NotVerifiable();
        }

        public static void InstallSharedLicense(string licenseText)
        {
            throw ExceptionFactory.Lic_NotVerifiable();
        }

        public static void DeletePrivateLicense()
        {
            File.Delete(LocationManager.FileLicenseUser);
        }

        public static void DeleteSharedLicense()
        {
            File.Delete(LocationManager.FileLicenseShared);
        }
        #endregion
    }
}

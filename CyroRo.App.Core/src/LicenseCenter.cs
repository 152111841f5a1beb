namespace Soldetix.Raldalor
{
    using System;
    using CyroRo.App;

    /// <summary>
    /// The licence in force, read from the installed licence files.
    /// </summary>
    public sealed class LicenseCenter
    {
        #region "Types"
        /// <summary>
        /// Licence types; None means that no valid licence is installed.
        /// </summary>
        public enum LicenseType
        {
            /// <summary>No licence</summary>
            None,
            /// <summary>Trial licence</summary>
            Trial
        }

        /// <summary>
        /// Data of one licence.
        /// </summary>
        public sealed class LicenseData
        {
            internal LicenseData()
            {
                LicenseType = LicenseType.None;
                RegistreeName = string.Empty;
                RegistreeCompany = string.Empty;
                LicenseNumber = 0;
            }

            public LicenseType LicenseType { get; internal set; }
            public string RegistreeName { get; internal set; }
            public string RegistreeCompany { get; internal set; }
            public int LicenseNumber { get; internal set; }
        }
        #endregion

        #region "Properties"
        /// <summary>
        /// Gets the licence in force.
        /// </summary>
        public LicenseData License { get; private set; }
        #endregion

        #region "Methods"
        internal LicenseCenter()
        {
            Reload();
        }

        /// <summary>
        /// Reads the licence again: the private licence first, then the shared one. Only a file
        /// that passed verification gives its data; otherwise no licence is in force.
        /// </summary>
        internal void Reload()
        {
            LicenseInstaller.LicenseStatus status = LicenseInstaller.GetLicenseStatusPrivate();
            if (status.IsError)
            {
                status = LicenseInstaller.GetLicenseStatusShared();
            }

            License = status.IsError ? new LicenseData() : status.LicenseData;
        }
        #endregion
    }
}

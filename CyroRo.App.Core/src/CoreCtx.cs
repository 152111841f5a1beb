namespace CyroRo.App
{
    using System;
    using Soldetix.Raldalor;
    using Soldetix.Raldalor.Serial;
    using CyroRo.Server;

    /// <summary>
    /// The application core context: settings, centers, licence and the server host. The program
    /// creates it in two stages at start-up and disposes it on exit.
    /// </summary>
    public static class CoreCtx
    {
        #region "Properties"
        /// <summary>Gets the application settings.</summary>
        public static SettingsCenter Settings { get; private set; }

        /// <summary>Gets the formatting center.</summary>
        public static FormattingCenter Formatting { get; private set; }

        /// <summary>Gets the language center.</summary>
        public static LanguageCenter Language { get; private set; }

        /// <summary>Gets the installer center (installed language packs).</summary>
        public static InstallerCenter Installer { get; private set; }

        /// <summary>Gets the licence center.</summary>
        public static LicenseCenter License { get; private set; }

        /// <summary>Gets the server host, which opens and closes the database.</summary>
        public static ILogicTierHost ServerHost { get; private set; }

        /// <summary>Gets the serializer for configuration data.</summary>
        public static IRaldalorSerializer Serializer { get; private set; }
        #endregion

        #region "Methods"
        /// <summary>
        /// First stage: the settings from the settings file and the configured language, which the
        /// safe mode dialog already uses.
        /// </summary>
        public static void InitializeS1()
        {
            Settings = new SettingsCenter();
            Settings.LoadConfiguration();

            Installer = new InstallerCenter();
            Language = new LanguageCenter();
            Language.SetupRuntimeLc(Settings.AppLanguageCode, null);
        }

        /// <summary>
        /// Second stage: the runtime language (a forced language wins over the configured one),
        /// formatting, licence, server host and serializer.
        /// </summary>
        /// <param name="forcedLanguage">Forced language code, or null.</param>
        public static void InitializeS2(string forcedLanguage)
        {
            Language.SetupRuntimeLc(Settings.AppLanguageCode, forcedLanguage);
            // Created after the runtime language, which chooses its plural forms.
            Formatting = new FormattingCenter();

            License = new LicenseCenter();
            // Subscribed before any other handler, so the licence is reloaded before the title is
            // rebuilt from it.
            EventProvider.License.LicenseChanged += License.Reload;

            ServerHost = LogicTierHost.MakeInstance();
            Serializer = new RaldalorSerializer();
        }

        /// <summary>
        /// Closes the database and releases the core context.
        /// </summary>
        public static void Dispose()
        {
            if (ServerHost != null)
            {
                if (ServerHost.IsOpen)
                {
                    ServerHost.Close();
                }
                ServerHost.Dispose();
                ServerHost = null;
            }

            if (License != null)
            {
                EventProvider.License.LicenseChanged -= License.Reload;
                License = null;
            }

            Serializer = null;
            Formatting = null;
            Language = null;
            Installer = null;
            Settings = null;
        }
        #endregion
    }
}

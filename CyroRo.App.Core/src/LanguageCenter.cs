namespace CyroRo.App
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Globalization;
    using Soldetix.Raldalor;
    using Soldetix.Raldalor.Framework.Forms;
    
    /// <summary>
    /// Language pack management and administration
    /// </summary>
    public sealed class LanguageCenter
    {
        #region "Language packs"
		
		/// <summary>English</summary>
        public const string LcEnglish = "en";
		
		/// <summary>Polish</summary>
        public const string LcPolish = "pl";
		
		/// <summary>German</summary>
        public const string LcGerman = "de";

        /// <summary>Chinese (simplified script)</summary>
        public const string LcChinese = "zh-cn";

        /// <summary>
        /// The order is not used by lookups; IsGuiLanguage matches only exact lower-case codes, so
        /// "zh-CN" passes but "zh" does not.
        /// </summary>
        internal static string[] guiLanguages = new string[] {
            LcEnglish, 
            LcPolish, 
            LcGerman,
			LcChinese
		};
       
        #endregion
        #region "Help packs"
		
        /// <summary>
        /// Help exists for a subset of GUI languages; a GUI language missing here has no help file
        /// of its own.
        /// </summary>
        internal static string[] helpLanguages = new string[] {
            LcEnglish, 
            LcPolish
        };
        
        #endregion
        #region "Properties"
        /// <summary>
        /// Keyed by the code exactly as passed, so "EN" and "en" are cached separately; cleared
        /// whenever the runtime language changes because display names follow the UI culture.
        /// </summary>
        private Dictionary<string, string> langNamesCache = new Dictionary<string, string>();
        /// <summary>
        /// Gets runtime language code
        /// </summary>
        /// <returns>String</returns>
        public string RuntimeLc { get; private set; }
        
        #endregion
        #region "Methods"
        internal LanguageCenter()
        {
        }

        /// <summary>
        /// Queries if the specified language has a language matching GUI (localizable) pack
        /// </summary>
        /// <param name="langCode">Language code</param>
        /// <returns>Boolean</returns>
        public bool IsGuiLanguage(string langCode)
        {
            // Lower-casing the argument means the table entries must stay lower case; a null code
            // throws here.
            return Array.IndexOf<string>(guiLanguages, langCode.ToLower()) >= 0;
        }
        
        /// <summary>
        /// Queries if the specified language has a help file of that language
        /// </summary>
        /// <param name="langCode">Language code</param>
        /// <returns>Boolean</returns>
        public bool IsHelpLanguage(string langCode)
        {
            return Array.IndexOf<string>(helpLanguages, langCode.ToLower()) >= 0;
        }
        
        /// <summary>
        /// Retrieves the specified language's display name in its native text representation
        /// </summary>
        /// <param name="langCode">Language code</param>
        /// <returns>String</returns>
        public string GetLanguageDisplayName(string langCode)
        {
            if (langNamesCache.ContainsKey(langCode))
            {
                // Invalid codes are cached too, as an empty name, so the failing culture lookup is
                // not retried.
                return langNamesCache[langCode];
            }

            string retDisplayName;

            try
            {
                // Let's consider what the eventual GetCultureInfo() will return:
                // It may throw ArgumentException for an invalid language code.
                retDisplayName = System.Globalization.CultureInfo.GetCultureInfo(langCode).DisplayName;                 
            }
            catch (ArgumentException)
            {
                // An empty display name marks an unknown code; callers get no exception.
                retDisplayName = string.Empty;
            }

            langNamesCache.Add(langCode, retDisplayName);
            return retDisplayName;
        }

        /// <summary>
        /// Initializes the working language
        /// </summary>
        /// <param name="configuredLc">Language code from the configuration file to be used by default</param>
        /// <param name="forcedLc">Forced language</param>
        public void SetupRuntimeLc(string configuredLc, string forcedLc)
        {
            if (StringCex.IsStringRegular(forcedLc))
            {
                // A forced language bypasses matching against installed packs, so an invalid code
                // throws from the CultureInfo constructor.
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(forcedLc);
            }
            else
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(CoreCtx.Installer.MatchGuiLc(configuredLc));
            }
            
            // Stores the culture's normalized name, which may differ in case from the code passed
            // in.
            this.RuntimeLc = Thread.CurrentThread.CurrentUICulture.Name;
            
            // Cached display names were produced under the previous UI culture and would show in
            // the wrong language.
            langNamesCache.Clear();
        }
        
        #endregion
    }
}

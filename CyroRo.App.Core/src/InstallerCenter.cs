namespace CyroRo.App
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Windows.Forms;
    using Soldetix.Raldalor;

    /// <summary>
    /// Installed language packs and the combo boxes that choose among them.
    /// </summary>
    public sealed class InstallerCenter
    {
        #region "Methods"
        internal InstallerCenter()
        {
        }

        /// <summary>
        /// Matches a configured language code to an installed GUI language: the configured code if
        /// it is one, else the system's UI language if it is one, else English.
        /// </summary>
        /// <param name="configuredLc">Language code from the configuration file, may be empty</param>
        /// <returns>String</returns>
        public string MatchGuiLc(string configuredLc)
        {
            if (StringCex.IsStringRegular(configuredLc) && CoreCtx.Language.IsGuiLanguage(configuredLc))
            {
                return configuredLc;
            }

            CultureInfo systemCulture = CultureInfo.InstalledUICulture;
            if (CoreCtx.Language.IsGuiLanguage(systemCulture.Name))
            {
                return systemCulture.Name;
            }
            if (CoreCtx.Language.IsGuiLanguage(systemCulture.TwoLetterISOLanguageName))
            {
                return systemCulture.TwoLetterISOLanguageName;
            }

            return LanguageCenter.LcEnglish;
        }
        #endregion

        #region "Adapter"
        /// <summary>
        /// Fills and reads the language and culture combo boxes; each item holds its code.
        /// </summary>
        public static class Adapter
        {
            /// <summary>
            /// A combo item: the code and the text shown.
            /// </summary>
            private sealed class CodeItem
            {
                internal string Code;
                internal string Text;

                public override string ToString()
                {
                    return Text;
                }
            }

            public static void InitializeGuiLanguageCombo(ComboBox combo)
            {
                InitializeLanguageCombo(combo, LanguageCenter.guiLanguages);
            }

            public static void InitializeHelpLanguageCombo(ComboBox combo)
            {
                InitializeLanguageCombo(combo, LanguageCenter.helpLanguages);
            }

            /// <summary>
            /// The first item is the default (an empty code), which leaves dates in the default
            /// formats; the specific cultures follow, sorted by name.
            /// </summary>
            public static void InitializeCultureCombo(ComboBox combo)
            {
                List<CodeItem> items = new List<CodeItem>();
                foreach (CultureInfo culture in CultureInfo.GetCultures(CultureTypes.SpecificCultures))
                {
                    items.Add(new CodeItem { Code = culture.Name, Text = culture.DisplayName });
                }
                items.Sort(delegate(CodeItem op1, CodeItem op2) { return string.Compare(op1.Text, op2.Text, StringComparison.CurrentCulture); });

                combo.BeginUpdate();
                try
                {
                    combo.Items.Clear();
                    combo.Items.Add(new CodeItem { Code = string.Empty, Text = TextResx.Installer_DefaultCulture });
                    combo.Items.AddRange(items.ToArray());
                }
                finally
                {
                    combo.EndUpdate();
                }
            }

            public static string GetSelectedGuiLanguage(ComboBox combo)
            {
                return GetSelectedCode(combo);
            }

            public static string GetSelectedHelpLanguage(ComboBox combo)
            {
                return GetSelectedCode(combo);
            }

            public static string GetSelectedCultureCode(ComboBox combo)
            {
                return GetSelectedCode(combo);
            }

            /// <summary>
            /// Selects the installed language that the code matches, so an empty code selects the
            /// language in use.
            /// </summary>
            public static void SetSelectedGuiLanguage(ComboBox combo, string langCode)
            {
                SetSelectedCode(combo, CoreCtx.Installer.MatchGuiLc(langCode));
            }

            public static void SetSelectedHelpLanguage(ComboBox combo, string langCode)
            {
                if (!SetSelectedCode(combo, langCode))
                {
                    SetSelectedCode(combo, LanguageCenter.LcEnglish);
                }
            }

            public static void SetSelectedCulture(ComboBox combo, string cultureCode)
            {
                if (!SetSelectedCode(combo, cultureCode))
                {
                    SetSelectedCode(combo, string.Empty);
                }
            }

            private static void InitializeLanguageCombo(ComboBox combo, string[] languages)
            {
                combo.BeginUpdate();
                try
                {
                    combo.Items.Clear();
                    foreach (string langCode in languages)
                    {
                        string displayName = CoreCtx.Language.GetLanguageDisplayName(langCode);
                        combo.Items.Add(new CodeItem { Code = langCode, Text = StringCex.IsStringRegular(displayName) ? displayName : langCode });
                    }
                }
                finally
                {
                    combo.EndUpdate();
                }
            }

            private static string GetSelectedCode(ComboBox combo)
            {
                CodeItem item = combo.SelectedItem as CodeItem;
                return (item != null) ? item.Code : string.Empty;
            }

            private static bool SetSelectedCode(ComboBox combo, string code)
            {
                for (int ix = 0; ix < combo.Items.Count; ix++)
                {
                    if (string.Equals(((CodeItem)combo.Items[ix]).Code, code ?? string.Empty, StringComparison.OrdinalIgnoreCase))
                    {
                        combo.SelectedIndex = ix;
                        return true;
                    }
                }
                return false;
            }
        }
        #endregion
    }
}

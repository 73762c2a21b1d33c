/*
 * Supplies the web UI with a short locale code for the Revit UI language and the name of the
 * current Revit UI theme.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;

namespace ResultsExplorer.Wpf
{
    class HostInteropSettingsHelper
    {
        /// <summary>
        /// Maps each listed LanguageType to a lowercase code, adding a region or script suffix for
        /// British English, Brazilian Portuguese and the two Chinese variants; for example,
        /// Chinese_Traditional gives "zh-hant".
        /// </summary>
        public static string GetLanguage(Document document)
        {
            string language = "";
            // Reads the language of the running Revit application through the document, so any
            // open document gives the same code.
            LanguageType languageType = document.Application.Language;
            switch (languageType)
            {
                case LanguageType.English_USA:
                    language = "en";
                    break;
                case LanguageType.German: language = "de";
                    break;
                case LanguageType.Spanish: language = "es";
                    break;
                case LanguageType.French: language = "fr";
                    break;
                case LanguageType.Italian: language = "it";
                    break;
                case LanguageType.Dutch: language = "nl";
                    break;
                case LanguageType.Czech: language = "cs";
                    break;
                case LanguageType.English_GB: language = "en-gb";
                    break;
                case LanguageType.Japanese: language = "ja";
                    break;
                case LanguageType.Korean: language = "ko";
                    break;
                case LanguageType.Polish: language = "pl";
                    break;
                case LanguageType.Brazilian_Portuguese: language = "pt-br";
                    break;
                case LanguageType.Russian: language = "ru";
                    break;
                case LanguageType.Chinese_Simplified: language = "zh-hans";
                    break;
                case LanguageType.Chinese_Traditional: language = "zh-hant";
                    break;
                case LanguageType.Hungarian: language = "hu";
                    break;
                // Any LanguageType value not listed above falls back to "en", the same code as
                // English_USA.
                default: language = "en";
                    break;
            }

            return language;
        }

        public static string GetTheme()
        {
            // Returns the name of the current UITheme enum value as produced by ToString.
            return Autodesk.Revit.UI.UIThemeManager.CurrentTheme.ToString();
        }
    }
}

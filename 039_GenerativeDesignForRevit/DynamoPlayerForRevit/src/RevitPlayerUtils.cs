/*
 * Static helpers for the player add-ins. They give the path of the design-study executable, the
 * path of a user data folder for each app and version, and the host's UI language split into ISO
 * language and country codes. The paths are only combined, never checked for existence.
 */
using System;
using System.IO;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.UI;

namespace DynamoPlayerForRevit
{
    public static class RevitPlayerUtils
    {
        /// <summary>The design-study app, installed beside the host's add-ins.</summary>
        public static string GetAppPath()
        {
            // The path is built from AppContext.BaseDirectory, the running application's base
            // folder.
            return Path.Combine(AppContext.BaseDirectory, "AddIns", "GenerativeDesign", "GenerativeDesign.exe");
        }

        /// <summary>The app's user data folder, one per app and host version.</summary>
        public static string GetUserDataPath(string version, string appShortName)
        {
            // For example, version 1.0 and short name App give the local application data folder
            // followed by DynamoPlayer\App\1.0.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DynamoPlayer", appShortName, version);
        }

        /// <summary>
        /// The host's language as ISO language and country codes (German gives "de" and "DE");
        /// an unknown language leaves both as they are.
        /// </summary>
        public static void ConvertRevitLanguageToISOcodes(UIControlledApplication uiApp, ref string language, ref string country)
        {
            string code;
            // Any language not listed here reaches default and returns before either ref argument
            // is written, so the caller's values stay as they were.
            switch (uiApp.ControlledApplication.Language)
            {
                case LanguageType.English_USA: code = "en-US"; break;
                case LanguageType.English_GB: code = "en-GB"; break;
                case LanguageType.German: code = "de-DE"; break;
                case LanguageType.Spanish: code = "es-ES"; break;
                case LanguageType.French: code = "fr-FR"; break;
                case LanguageType.Italian: code = "it-IT"; break;
                case LanguageType.Dutch: code = "nl-NL"; break;
                case LanguageType.Chinese_Simplified: code = "zh-CN"; break;
                case LanguageType.Chinese_Traditional: code = "zh-TW"; break;
                case LanguageType.Japanese: code = "ja-JP"; break;
                case LanguageType.Korean: code = "ko-KR"; break;
                case LanguageType.Russian: code = "ru-RU"; break;
                case LanguageType.Czech: code = "cs-CZ"; break;
                case LanguageType.Polish: code = "pl-PL"; break;
                case LanguageType.Hungarian: code = "hu-HU"; break;
                case LanguageType.Brazilian_Portuguese: code = "pt-BR"; break;
                default: return;
            }
            // Every listed code has the form xx-YY, so the first two characters are the language
            // and the text after the hyphen is the country; for example, pt-BR gives pt and BR.
            language = code.Substring(0, 2);
            country = code.Substring(3);
        }
    }
}

// Stand-in for the steel host's managed settings library: the host's folders.
using System;
using System.IO;

namespace Autodesk.AdvanceSteel.ASSettings
{
    public static class ASSettingsUtils
    {
        /// <summary>The settings key of the machine's environment (data paths).</summary>
        public const string ASSettingsPath_MachineEnvironment = @"Software\Steel\Environment";

        /// <summary>The images folder (ending with a separator): the STEEL_HOST_IMAGES setting, else Images beside the program.</summary>
        public static string AdvanceSteelImagesPath =>
            (Environment.GetEnvironmentVariable("STEEL_HOST_IMAGES") ?? Path.Combine(AppContext.BaseDirectory, "Images")).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;

        /// <summary>The current version's content folder: the STEEL_HOST_CONTENT setting, else Content beside the program.</summary>
        public static string AdvanceSteelDataPath =>
            Environment.GetEnvironmentVariable("STEEL_HOST_CONTENT") ?? Path.Combine(AppContext.BaseDirectory, "Content");

        /// <summary>Points the settings at the current country's content; false when that folder is missing.</summary>
        public static bool AddCountrySuffixToPath() => Directory.Exists(AdvanceSteelDataPath);

        /// <summary>The product language last used, as the hexadecimal language id of the user interface culture ("409").</summary>
        public static string GetLastProductLanguageId() => System.Globalization.CultureInfo.CurrentUICulture.LCID.ToString("x");

        /// <summary>The name of the local database server instance the steel databases are served from.</summary>
        public const string DefaultSQLServerLocalDbInstanceName = "SteelLocalDb";
    }
}

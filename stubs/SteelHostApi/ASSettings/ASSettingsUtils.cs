// Stand-in for the steel host's managed settings library: the host's folders.
using System;
using System.IO;

namespace Autodesk.AdvanceSteel.ASSettings
{
    public static class ASSettingsUtils
    {
        /// <summary>The images folder (ending with a separator): the STEEL_HOST_IMAGES setting, else Images beside the program.</summary>
        public static string AdvanceSteelImagesPath =>
            (Environment.GetEnvironmentVariable("STEEL_HOST_IMAGES") ?? Path.Combine(AppContext.BaseDirectory, "Images")).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
    }
}

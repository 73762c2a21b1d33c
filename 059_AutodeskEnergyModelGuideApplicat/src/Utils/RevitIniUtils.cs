/*
 * Derives a four-digit year from this assembly's file major version and substitutes it for the
 * {version} placeholder to build a help URI.
 */
using System;

using System.Diagnostics;
using System.Reflection;

namespace Autodesk.EnergyModelGuide.Application.Utils
{
    internal class RevitIniUtils
    {
        public static string GetRevitVersion()
        {
            var asm = Assembly.GetExecutingAssembly();
            var fvi = FileVersionInfo.GetVersionInfo(asm.Location);
            // Example: a file major part of 24 gives 2024.
            int majorYear = 2000 + fvi.FileMajorPart;

            return majorYear.ToString();
        }

        public static Uri BuildHelpUri(string template)
        {
            var relative = template.Replace("{version}", GetRevitVersion());
            return new Uri(relative);
        }
    }
}

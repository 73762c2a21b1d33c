/*
 * Exposes one helper that returns the boolean result of ASSettingsUtils.AddCountrySuffixToPath.
 */
using Autodesk.AdvanceSteel.ASSettings;
using Microsoft.Win32;

namespace MigrationCore
{
    public static class Utilities
    {
        public static bool SetCurrentVersionContent()
        {
           return ASSettingsUtils.AddCountrySuffixToPath();
        }
    }
}

// Stands in for the design-system library's Utils: applies one of its themes to a window's resources.
using System.Windows;

namespace Autodesk.Weave.Wpf
{
    public static class Utils
    {
        public enum ThemeId
        {
            Light,
            Dark,
            offlineFormaAccDevEuaBluetheme,
            offlineFormaAccDevEuaAmberHighContrasttheme
        }

        /// <summary>Records the theme on the element; the library's theme dictionaries are not here.</summary>
        public static void ApplyTheme(FrameworkElement element, ThemeId themeId)
        {
            if (element != null)
                element.Resources["Weave.ThemeId"] = themeId;
        }
    }
}

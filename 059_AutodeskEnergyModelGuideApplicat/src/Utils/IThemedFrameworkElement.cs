using static Autodesk.Weave.Wpf.Utils;

namespace Autodesk.EnergyModelGuide.Application.Utils
{
    /// <summary>
    /// This interface needs to be implemented by any tool-tip class that allows us to apply theming to it.
    /// </summary>
    public interface IThemedFrameworkElement
    {
        /// <summary>
        /// Method must be automatically called whenever the theme changed.
        /// </summary>
        /// <param name="theme"> New theme.</param>
        void ApplyWeaveTheme(ThemeId theme);
    }
}

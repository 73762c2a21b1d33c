using System.Windows;
using System.Windows.Media;
using Autodesk.EnergyModelGuide.Application.Utils;
using static Autodesk.Weave.Wpf.Utils;

namespace Autodesk.EnergyModelGuide.Application.Views.Pages;

public partial class MainPage
{
    /// <summary>
    /// Applies the theme to the page and passes it to every themed element on it (their tooltips
    /// and popups do not inherit the page's resources).
    /// </summary>
    public void ApplyTheme(ThemeId theme)
    {
        Autodesk.Weave.Wpf.Utils.ApplyTheme(this, theme);
        ApplyToThemed(this, theme);
    }

    private static void ApplyToThemed(DependencyObject parent, ThemeId theme)
    {
        for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
        {
            DependencyObject child = VisualTreeHelper.GetChild(parent, i);
            if (child is IThemedFrameworkElement themed)
                themed.ApplyWeaveTheme(theme);
            ApplyToThemed(child, theme);
        }
    }
}

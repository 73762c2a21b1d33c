using System.Windows;
using System.Windows.Media;

namespace Autodesk.EnergyModelGuide.Application.Views.Pages;

public partial class ValidatePage
{
    /// <summary>The nearest ancestor of the given type in the visual tree; null when there is none.</summary>
    private static T FindParent<T>(DependencyObject child) where T : DependencyObject
    {
        for (DependencyObject parent = child == null ? null : VisualTreeHelper.GetParent(child); parent != null; parent = VisualTreeHelper.GetParent(parent))
        {
            if (parent is T found)
                return found;
        }
        return null;
    }
}

/*
 * Produces a WPF FrameworkElement when called, as an alternative to supplying one directly in the
 * pane setup data.
 */
#region Namespaces

using System.Windows;

#endregion

namespace Autodesk.Revit.APIUI.Wrappers
{
    public interface IFrameworkElementCreator
    {
        FrameworkElement CreateFrameworkElement();
    }
}

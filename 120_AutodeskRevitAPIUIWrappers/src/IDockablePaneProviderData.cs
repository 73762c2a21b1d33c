/*
 * Setup data for a dockable pane: its WPF content, given directly or through a creator, plus a
 * help entry, an initial state and default visibility.
 */
#region Namespaces

using System.Windows;

#endregion

namespace Autodesk.Revit.APIUI.Wrappers
{
    public interface IDockablePaneProviderData : IRevitAdapter
    {
        IContextualHelp ContextualHelp { get; set; }
        FrameworkElement FrameworkElement { get; set; }
        IFrameworkElementCreator FrameworkElementCreator { get; set; }
        IDockablePaneState InitialState { get; set; }
        bool VisibleByDefault { get; set; }
    }
}

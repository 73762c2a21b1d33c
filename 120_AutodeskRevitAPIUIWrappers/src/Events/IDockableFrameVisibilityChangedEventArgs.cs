/*
 * Reports which dockable pane changed visibility and whether it is now shown, and can be converted
 * back through ToRevit.
 */
#region Namespaces

using Autodesk.Revit.API.Wrappers;

#endregion

namespace Autodesk.Revit.APIUI.Wrappers.Events
{
    public interface IDockableFrameVisibilityChangedEventArgs : IRevitAdapter
    {
        #region Public Properties
        bool DockableFrameShown { get; }
        IDockablePaneId PaneId { get; }
        #endregion
    }
}

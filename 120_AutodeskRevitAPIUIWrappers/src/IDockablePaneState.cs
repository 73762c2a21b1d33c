/*
 * The initial placement of a dockable pane and its minimum width setting.
 */
#region Namespaces


#endregion

namespace Autodesk.Revit.APIUI.Wrappers
{
    public interface IDockablePaneState : IRevitAdapter
    {
        DockPosition DockPosition { get; set; }
        int MinimumWidth { get; set; }
    }
}

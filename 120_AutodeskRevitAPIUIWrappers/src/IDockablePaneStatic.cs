/*
 * Checks whether a dockable pane with the given identifier exists.
 */
#region Namespaces


#endregion

namespace Autodesk.Revit.APIUI.Wrappers
{
    public interface IDockablePaneStatic
    {
        bool PaneExists(IDockablePaneId id);
    }
}

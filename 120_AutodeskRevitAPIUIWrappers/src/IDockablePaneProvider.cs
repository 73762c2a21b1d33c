/*
 * Implemented to fill in dockable pane setup data when it is asked for.
 */
#region Namespaces


#endregion

namespace Autodesk.Revit.APIUI.Wrappers
{
    public interface IDockablePaneProvider
    {
        void SetupDockablePane(IDockablePaneProviderData data);
    }
}

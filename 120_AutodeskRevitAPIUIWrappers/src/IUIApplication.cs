/*
 * The running UI session: the active UI document, the underlying application, the main window
 * handle, a validity flag, and lookup of dockable panes by identifier.
 */
namespace Autodesk.Revit.APIUI.Wrappers
{
    public interface IUIApplication
    {
        IUIDocument ActiveUIDocument { get; }
        Autodesk.Revit.API.Wrappers.ApplicationServices.IApplication Application { get; }
        IDockablePane GetDockablePane(IDockablePaneId id);
        global::System.IntPtr MainWindowHandle { get; }
        bool IsValidObject { get; }
    }
}

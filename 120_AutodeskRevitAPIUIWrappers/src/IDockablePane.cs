/*
 * Shows or hides a registered dockable pane and reports whether it is visible.
 */
#region Namespaces


#endregion

namespace Autodesk.Revit.APIUI.Wrappers
{
    public interface IDockablePane
    {
        void Hide();
        bool IsShown();
        void Show();
    }
}

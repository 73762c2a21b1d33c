/*
 * Lists where a dockable pane sits; members after Top count upward from it.
 */
namespace Autodesk.Revit.APIUI.Wrappers
{
    public enum DockPosition
    {
        Top = 59419,
        Left,
        Right,
        Bottom,
        Floating,
        Tabbed,
    }
}

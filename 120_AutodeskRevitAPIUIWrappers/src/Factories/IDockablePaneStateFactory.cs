/*
 * Creates a fresh dockable pane state wrapper and takes no arguments.
 */
namespace Autodesk.Revit.APIUI.Wrappers.Factories
{
    public interface IDockablePaneStateFactory
    {
        IDockablePaneState Create();
    }
}

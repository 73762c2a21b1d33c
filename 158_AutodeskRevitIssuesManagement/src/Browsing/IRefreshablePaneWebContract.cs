/*
 * Lets the page register the callback that refreshes the pane.
 */
namespace Autodesk.Revit.Issues.Management.Browsing
{
    public interface IRefreshablePaneWebContract
    {
        void SetRefreshCallback(object callback);
    }
}

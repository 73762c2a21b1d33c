/*
 * Raises a pane refresh when CanRaiseRefresh allows it.
 */
namespace Autodesk.Revit.Issues.Management.Browsing
{
    public interface IRefreshablePaneHostObject
    {
        bool CanRaiseRefresh { get; }
        void RaiseRefresh();
    }
}

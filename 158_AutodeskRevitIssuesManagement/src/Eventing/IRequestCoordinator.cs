/*
 * Make returns a coordinator for a request; Execute runs it against the UI application.
 */
using Autodesk.Revit.APIUI.Wrappers;

namespace Autodesk.Revit.Issues.Management.Eventing;

public interface IRequestCoordinator
{
    IRequestCoordinator Make(IRequest request);
    void Execute(IUIApplication uiApplication);
}

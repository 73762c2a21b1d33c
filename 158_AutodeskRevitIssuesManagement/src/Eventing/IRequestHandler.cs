using Autodesk.Revit.APIUI.Wrappers;

namespace Autodesk.Revit.Issues.Management.Eventing;

/// <summary>
/// Base type for concrete request handlers.
/// <para/>
/// A request handler's purpose is to respond to user or application requests by making the necessary
/// calls (to Revit API methods or a model) and updating the UI if required.
/// </summary>
public interface IRequestHandler
{
    /// <summary>
    /// Performs the request using the application.
    /// </summary>
    void Execute(IUIApplication uiApplication);
    /// <summary>
    /// Name of the handler.
    /// </summary>
    string GetName();
}

namespace Autodesk.Revit.Issues.Management.UI;

/// <summary>
/// The page shown in the issues pane; it holds the browser control.
/// </summary>
public interface IIssuesPanePage : IPanePage
{
    Task DispatcherInvokeAsync(Action callback);
}

/*
 * Calls a web page can make to start issue creation, read its status, and register status-change
 * and completion callbacks.
 */
namespace Autodesk.Revit.Issues.Management.Browsing;

public interface ICreateIssueWebContract
{
    string CreateIssueStatus { get; }
    void CreateIssue(string newIssueAttributesData);
    void SetCreateIssueStatusChangedCallback(object callback);
    void SetCreateIssueCompletedCallback(object callback);
}

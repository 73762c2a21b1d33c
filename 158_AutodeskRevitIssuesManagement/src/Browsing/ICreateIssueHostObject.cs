/*
 * Contract for a host object that reports the outcome of issue creation, guarded by a can-raise
 * check.
 */
using Autodesk.Revit.Issues.Management.IssueCreation;

namespace Autodesk.Revit.Issues.Management.Browsing;

public interface ICreateIssueHostObject
{
    bool CanRaiseCreateIssueCompleted { get; }
    void RaiseCreateIssueCompleted(IssueCreationResult result);
}

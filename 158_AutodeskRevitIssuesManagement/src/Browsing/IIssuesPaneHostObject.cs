/*
 * Pane host object that adds a load-completed event to refresh raising.
 */
using System;

namespace Autodesk.Revit.Issues.Management.Browsing
{
    public interface IIssuesPaneHostObject : IRefreshablePaneHostObject
    {
        event EventHandler AccIssuesPaneLoadSuccessfullyCompleted;
    }
}

/*
 * Switches the issues browser between picking, creating, pane, new-issue and creation-failure
 * modes; the last three are asynchronous and take a cancellation token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.Revit.Issues.Management.Browsing
{
    public interface IIssuesModeChanger
    {
        void SwapToPickingMode();
        void SwapToCreatingMode(string placement, string viewName);
        Task SwapToIssuesPane(bool operationCancelled, CancellationToken ct);
        Task SwapToNewIssue(Guid newIssueId, string? partialFailureErrorMessage, CancellationToken ct);
        Task SwapToIssueCreationFailure(string errorMessage, CancellationToken ct);
    }
}

/*
 * Gives typed, optional access to the pane, push-pin, notification and create-issue host objects,
 * plus an event raised when the pane loads successfully.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.Issues.Management.Browsing
{
    public interface IIssuesHostObjectAccessor
    {
        event EventHandler AccIssuesPaneLoadSuccessfullyCompleted;

        /// <summary>
        /// Per the NotNullWhen attribute, a true result means the out value is non-null, so check
        /// the result before using it.
        /// </summary>
        bool TryGetPane([NotNullWhen(true)] out IIssuesPaneHostObject? hostObject);
        bool TryGetPushPins([NotNullWhen(true)] out IPushPinModificationHostObject? hostObject);
        bool TryGetNotifications([NotNullWhen(true)] out INotificationHostObject? hostObject);
        bool TryGetCreateIssue([NotNullWhen(true)] out ICreateIssueHostObject? hostObject);
    }
}

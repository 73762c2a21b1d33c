/*
 * Immutable, serializable bundle of attributes for a new issue: title, description, status,
 * assignee and assignee type, optional start and due dates, location, issue type, root cause,
 * owner, watchers and custom attribute values. The constructor stores each argument exactly as
 * given, without null checks or validation. Arrays are kept by reference, so callers can still
 * change their contents afterwards.
 */
using System;

namespace Autodesk.Revit.Issues.Management.Forge.Entities
{
    [Serializable]
    public class AccNewIssueAttributes
    {
        public AccNewIssueAttributes
        (
            string title,
            string description,
            string status,
            string assignedTo,
            string assignedToType,
            DateTimeOffset? startDate,
            DateTimeOffset? dueDate,
            string locationDetails,
            string locationId,
            string issueTypeId,
            string rootCauseId,
            string ownerId,
            string[] watchers,
            AccNewIssueCustomAttributes[] customAttributes
        )
        {
            this.Title = title;
            this.Description = description;
            this.Status = status;
            this.AssignedTo = assignedTo;
            this.AssignedToType = assignedToType;
            this.StartDate = startDate;
            this.DueDate = dueDate;
            this.LocationDetails = locationDetails;
            this.LocationId = locationId;
            this.IssueTypeId = issueTypeId;
            this.RootCauseId = rootCauseId;
            this.OwnerId = ownerId;
            this.Watchers = watchers;
            this.CustomAttributes = customAttributes;
        }

        public string Title { get; }
        public string Description { get; }
        public string Status { get; }
        public string AssignedTo { get; }
        public string AssignedToType { get; }
        /// <summary>
        /// Nullable, so an issue may be created with no start or due date.
        /// </summary>
        public DateTimeOffset? StartDate { get; }
        public DateTimeOffset? DueDate { get; }
        public string LocationDetails { get; }
        public string LocationId { get; }
        public string IssueTypeId { get; }
        public string RootCauseId { get; }
        public string OwnerId { get; }
        public string[] Watchers { get; }
        /// <summary>
        /// Each entry pairs an attribute definition id with an untyped value.
        /// </summary>
        public AccNewIssueCustomAttributes[] CustomAttributes { get; }
    }
}

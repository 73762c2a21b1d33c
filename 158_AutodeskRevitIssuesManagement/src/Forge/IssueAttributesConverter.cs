using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AccIssuesV1.Generated.Client;
using Autodesk.Revit.Issues.Management.Forge.Entities;

namespace Autodesk.Revit.Issues.Management.Forge
{
    /// <summary>
    /// Utility class to convert entities between our app and Autodesk.Issues.
    /// </summary>
    public static class IssueAttributesConverter
    {
        /// <summary>
        /// Converts a status string into the issue status value.
        /// </summary>
        /// <param name="status">The status string.</param>
        /// <returns>The matching issue status.</returns>
        /// <exception cref="System.ArgumentException"></exception>
        public static IssueWithoutPlacementsDefinitionStatus StatusFromString(string status)
        {
            // Need to manually convert from this method.
            switch (status)
            {
                // Keys are the lowercase snake_case wire strings, matched exactly and
                // case-sensitively. Values such as "Open" or "in-review" fall through to the
                // default.
                case "open":
                    return IssueWithoutPlacementsDefinitionStatus.Open;
                case "pending":
                    return IssueWithoutPlacementsDefinitionStatus.Pending;
                case "in_review":
                    return IssueWithoutPlacementsDefinitionStatus.In_review;
                case "closed":
                    return IssueWithoutPlacementsDefinitionStatus.Closed;
                case "draft":
                    return IssueWithoutPlacementsDefinitionStatus.Draft;
                case "in_progress":
                    return IssueWithoutPlacementsDefinitionStatus.In_progress;
                case "completed":
                    return IssueWithoutPlacementsDefinitionStatus.Completed;
                case "not_approved":
                    return IssueWithoutPlacementsDefinitionStatus.Not_approved;
                case "in_dispute":
                    return IssueWithoutPlacementsDefinitionStatus.In_dispute;
                default:
                    // A null status also lands here, because a switch on a null string matches no
                    // case. Callers therefore get ArgumentException for both null and unknown
                    // values.
                    throw new ArgumentException("Unknown value for issue attribute 'IssueWithoutPlacementsDefinitionStatus': '" + status + "'", nameof(status));
            }
        }

        /// <summary>
        /// Creates a collection of client CustomAttributeDefinitions from an array of our AccNewIssueCustomAttributes
        /// </summary>
        /// <param name="customAttributes">The current custom attributes</param>
        /// <returns>New collection of CustomAttributeDefinitions without a null value</returns>
        public static ICollection<CustomAttributeDefinition> CustomAttributeCollectionFromAccNewIssueCustomAttributesArray(
            AccNewIssueCustomAttributes[] customAttributes)
        {
            // Attributes with a null Value are dropped instead of being sent. A malformed
            // AttributeDefinitionId makes Guid.Parse throw and abandons the whole conversion. An
            // empty array gives an empty list.
            var result = customAttributes.Where(a => a.Value != null)
                .Select(attribute => new CustomAttributeDefinition
                {
                    AttributeDefinitionId = Guid.Parse(attribute.AttributeDefinitionId),
                    Value = attribute.Value
                }).ToList();

            return result;
        }
    }
}

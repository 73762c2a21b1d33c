using System;

namespace Autodesk.Revit.Issues.Management.Forge.Entities
{
    /// <summary>
    /// Uses Issue ID as identifier to check if placement metadata is missing or has changed.
    /// Version URN is a key here since viewable is supposed to change only with version of the file.
    /// </summary>
    [Serializable]
    public class Acc2DIssueItem
    {
        /// <summary>
        /// Issue Id
        /// </summary>
        public Guid IssueId { get; set; }

        /// <summary>
        /// Lineage Urn of the issue's placement reference
        /// </summary>
        public string LineageUrn { get; set; }
    }
}

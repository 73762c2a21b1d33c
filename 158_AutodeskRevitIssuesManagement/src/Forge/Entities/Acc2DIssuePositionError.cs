using System;

namespace Autodesk.Revit.Issues.Management.Forge.Entities
{
    /// <summary>
    /// Represents an error retrieving an issue position
    /// </summary>
    [Serializable]
    public class Acc2DIssuePositionError
    {
        /// <summary>
        /// Id of retrieved issue.
        /// </summary>
        public Guid IssueId { get; set; }

        /// <summary>
        /// Title of error.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Details of the error.
        /// </summary>
        public string Detail { get; set; }

        /// <summary>
        /// Type of error.
        /// </summary>
        public string Type { get; set; }
    }
}

using System;

namespace Autodesk.Revit.Issues.Management.Forge.Entities
{
    /// <summary>
    /// Represents issue positions
    /// </summary>
    [Serializable]
    public class Acc2DIssuePosition
    {
        /// <summary>
        /// Id of retrieved issue.
        /// </summary>
        public Guid IssueId { get; set; }

        /// <summary>
        /// Viewable X, Y transformation
        /// </summary>
        public double[] PlacementTransform { get; set; }
    }
}

using System;
using System.Collections.Generic;

namespace Autodesk.Revit.Issues.Management.Forge.Entities
{
    /// <summary>
    /// Represents the retrieved issue positions and errors
    /// </summary>
    [Serializable]
    public class Acc2DIssuesPositionsResponse
    {
        /// <summary>
        /// Retrieved set of properties.
        /// </summary>
        public IReadOnlyCollection<Acc2DIssuePosition> Results { get; set; }

        /// <summary>
        /// Errors retrieved during GetPushpinPropertiesAsync request.
        /// </summary>
        public IReadOnlyCollection<Acc2DIssuePositionError> Errors { get; set; }
    }
}

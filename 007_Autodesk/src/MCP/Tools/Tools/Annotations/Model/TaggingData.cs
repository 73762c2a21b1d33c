/*
 * Holds one view Id together with the Ids of the elements to tag in that view, as one entry of
 * tagging input.
 */
using System.ComponentModel;

namespace Autodesk.MCP.Tools.Tools.Annotations.Model
{
    public class TaggingData
    {
        [Description("Id of the view to tag elements in")]
        public long ViewId { get; set; }

        [Description("Ids of the elements to tag in the given view")]
        public long[] ElementsIds { get; set; }
    }
}

using System.Collections.Generic;

namespace Autodesk.Revit.DB.SPD
{
    /// <summary>
    /// An instance whose meshes were skipped because a cached geometry of the same id turned out
    /// different; it is exported again after the main pass under its own node name.
    /// </summary>
    public class MissedInstanceData
    {
        public ElementId ViewId { get; set; }
        public ElementId ElemId { get; set; }
        public string InstanceGeometryId { get; set; }
        public string SPDNodeName { get; set; }
        public List<LinkedElement> SubNodes { get; set; }
    }
}

/*
 * Holds the two corners of a Revit bounding box, copied into new XYZ values after a null box is
 * rejected.
 */
namespace Autodesk.MCP.Tools.Models
{
    using Autodesk.Revit.DB;
    using System;
    using System.ComponentModel;

    public class BoundingBoxInfo
    {
        public BoundingBoxInfo(BoundingBoxXYZ revitBB)
        {
            if (revitBB == null) {
                throw new ArgumentException("null revitBB!");
            }
            // Min and Max are given in the box's own coordinate system, so only an identity
            // transform makes them model coordinates.
            if (!revitBB.Transform.IsIdentity) {
                throw new ArgumentException("revitBB trf must be identity");
            }
            MinXYZ = new XYZ(revitBB.Min.X, revitBB.Min.Y, revitBB.Min.Z);
            MaxXYZ = new XYZ(revitBB.Max.X, revitBB.Max.Y, revitBB.Max.Z);
        }

        [Description("Minimum corner coordinates in feet")]
        public XYZ MinXYZ { get; set; }

        [Description("Maximum corner coordinates in feet")]
        public XYZ MaxXYZ { get; set; }
    }
}

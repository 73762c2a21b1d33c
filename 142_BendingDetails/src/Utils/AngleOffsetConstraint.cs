/*
 * Limits an offset to one stored direction and gives its signed length a lower bound.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace BendingDetails.Utils
{
    public class AngleOffsetConstraint : OffsetConstraintBase
    {
        public AngleOffsetConstraint(BendingDetailAnnotationGeometryCollector collector, ExternalGeometryId geometryId, ElementId targetId, XYZ positiveDir, double minOffset) : base(collector, geometryId, targetId)
        {
            // The direction is stored in the collector's local coordinates and mapped back on each
            // call, so it follows the collector's current coordinate system.
            LocalPositiveDirection = collector.ComputedCoordinateSystem.Inverse.OfVector(positiveDir);
            MinOffset = minOffset;
        }

        private XYZ LocalPositiveDirection { get; set; }
        private double MinOffset { get; set; }

        private int GetSign(XYZ positiveDirection, XYZ offset)
        {
            if (positiveDirection.DotProduct(offset) < 0)
                return -1;
            
            return 1;
        }
        protected override XYZ GetConstrainedOffset(XYZ offset)
        {
            if (offset == null || Collector == null) return XYZ.Zero;

            var currentPositiveDirection = Collector.ComputedCoordinateSystem.OfVector(LocalPositiveDirection);
            if (currentPositiveDirection == null) return XYZ.Zero;

            // Only the side of the offset comes from the dot product, and its full length is kept.
            // A length of 3 pointing away gives -3, which a MinOffset of 0.5 raises to 0.5 along
            // the positive direction.
            var offsetLength = offset.GetLength() * GetSign(currentPositiveDirection, offset);
            if (offsetLength < MinOffset) offsetLength = MinOffset;
            return offsetLength * currentPositiveDirection;
        }
    }
}

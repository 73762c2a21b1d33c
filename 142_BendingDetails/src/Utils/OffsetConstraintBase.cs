using Autodesk.Revit.DB;

namespace BendingDetails.Utils
{
    /// <summary>
    /// Restricts how one annotation geometry of a collector may be moved away from its target.
    /// </summary>
    public abstract class OffsetConstraintBase
    {
        protected OffsetConstraintBase(BendingDetailAnnotationGeometryCollector collector, ExternalGeometryId geometryId, ElementId targetId)
        {
            Collector = collector;
            GeometryId = geometryId;
            TargetId = targetId;
        }

        protected BendingDetailAnnotationGeometryCollector Collector { get; private set; }
        public ExternalGeometryId GeometryId { get; private set; }
        public ElementId TargetId { get; private set; }

        /// <summary>The offset the geometry takes when the user asks for the given one.</summary>
        public XYZ Constrain(XYZ offset) => GetConstrainedOffset(offset);

        protected abstract XYZ GetConstrainedOffset(XYZ offset);
    }
}

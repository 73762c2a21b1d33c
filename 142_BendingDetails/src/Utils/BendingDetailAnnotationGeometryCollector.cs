using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace BendingDetails.Utils
{
    /// <summary>
    /// Collects the annotation geometry drawn for one target element, the offset of each piece and
    /// the constraint that limits it. Offsets are kept in the collector's local frame.
    /// </summary>
    public class BendingDetailAnnotationGeometryCollector
    {
        private readonly Dictionary<string, AugmentationGeometryObject> m_geometries = new Dictionary<string, AugmentationGeometryObject>();
        private readonly Dictionary<string, XYZ> m_localOffsets = new Dictionary<string, XYZ>();
        private readonly Dictionary<string, OffsetConstraintBase> m_constraints = new Dictionary<string, OffsetConstraintBase>();

        private BendingDetailAnnotationGeometryCollector(Document document, ElementId targetId)
        {
            Document = document;
            TargetId = targetId;
            UpdateCoordinateSystem();
        }

        public Document Document { get; private set; }
        public ElementId TargetId { get; private set; }
        /// <summary>The target's frame: at its location point, or the model origin.</summary>
        public Transform ComputedCoordinateSystem { get; private set; }

        public static BendingDetailAnnotationGeometryCollector CreateCollector(Document document, ElementId targetId)
        {
            return new BendingDetailAnnotationGeometryCollector(document, targetId);
        }

        /// <summary>Takes the frame again from the target, e.g. after it moved.</summary>
        public void UpdateCoordinateSystem()
        {
            LocationPoint location = Document?.GetElement(TargetId)?.Location as LocationPoint;
            Transform frame = Transform.Identity;
            if (location != null)
                frame.Origin = location.Point;
            ComputedCoordinateSystem = frame;
        }

        public void AddGeometry(AugmentationGeometryObject geometry, OffsetConstraintBase constraint = null)
        {
            m_geometries[geometry.Id.Id] = geometry;
            m_localOffsets[geometry.Id.Id] = XYZ.Zero;
            if (constraint != null)
                m_constraints[geometry.Id.Id] = constraint;
        }

        public IList<AugmentationGeometryObject> GetGeometries() => new List<AugmentationGeometryObject>(m_geometries.Values);

        /// <summary>Moves a geometry by the requested offset, as its constraint allows.</summary>
        public XYZ SetOffset(ExternalGeometryId geometryId, XYZ offset)
        {
            if (!m_geometries.ContainsKey(geometryId.Id))
                throw new Autodesk.Revit.Exceptions.ArgumentException("No annotation geometry with this id.", nameof(geometryId));
            if (m_constraints.TryGetValue(geometryId.Id, out OffsetConstraintBase constraint))
                offset = constraint.Constrain(offset);
            m_localOffsets[geometryId.Id] = ComputedCoordinateSystem.Inverse.OfVector(offset);
            return offset;
        }

        /// <summary>The geometry's offset in model coordinates.</summary>
        public XYZ GetOffset(ExternalGeometryId geometryId)
        {
            return m_localOffsets.TryGetValue(geometryId.Id, out XYZ local) ? ComputedCoordinateSystem.OfVector(local) : XYZ.Zero;
        }
    }
}

// Stand-in for the CAD host's data-model API: AugmentationGeometryObject, geometry an add-in adds to an element, with its uses.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class AugmentationGeometryObject : APIObject
    {
        private readonly HashSet<ExternallyTaggedNonBRepUsage> m_usages = new HashSet<ExternallyTaggedNonBRepUsage>();

        public AugmentationGeometryObject(ExternalGeometryId id, GeometryObject geometryObject) : this(id, new List<GeometryObject> { geometryObject })
        {
        }

        public AugmentationGeometryObject(ExternalGeometryId id, IList<GeometryObject> geometryObjects)
        {
            Id = id;
            GeometryObjects = new List<GeometryObject>(geometryObjects);
        }

        public ExternalGeometryId Id { get; }

        public IList<GeometryObject> GeometryObjects { get; }

        /// <summary>Adds a use; the uses set before stay.</summary>
        public void SetUsage(ExternallyTaggedNonBRepUsage usage) => m_usages.Add(usage);
    }
}

// Stand-in for the CAD host's data-model API: ExternallyTaggedNonBReps, the geometry objects an add-in adds to an element.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ExternallyTaggedNonBReps : APIObject
    {
        public IList<AugmentationGeometryObject> Objects { get; } = new List<AugmentationGeometryObject>();

        public void Add(AugmentationGeometryObject geometryObject) => Objects.Add(geometryObject);
    }
}

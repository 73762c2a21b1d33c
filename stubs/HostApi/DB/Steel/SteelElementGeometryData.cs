// Stand-in for the CAD host's data-model API: a steel element's graphics at three levels of detail, placed by a transform.
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Steel
{
    public class SteelElementGeometryData
    {
        public IList<GeometryObject> Fine { get; private set; }
        public IList<GeometryObject> Medium { get; private set; }
        public IList<GeometryObject> Coarse { get; private set; }
        public Transform Transform { get; private set; }

        public void SetGraphics(IList<GeometryObject> fine, IList<GeometryObject> medium, IList<GeometryObject> coarse, Transform transform)
        {
            Fine = fine;
            Medium = medium;
            Coarse = coarse;
            Transform = transform;
        }
    }
}

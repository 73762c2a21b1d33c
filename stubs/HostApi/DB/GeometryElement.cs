// Stand-in for the CAD host's data-model API: GeometryElement, an element's geometry objects.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class GeometryElement : APIObject, IEnumerable<GeometryObject>
    {
        private readonly List<GeometryObject> m_objects = new List<GeometryObject>();

        public GeometryElement()
        {
        }

        internal GeometryElement(IEnumerable<GeometryObject> objects) => m_objects.AddRange(objects);

        public IEnumerator<GeometryObject> GetEnumerator() => m_objects.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => m_objects.GetEnumerator();
    }
}

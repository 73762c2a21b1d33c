// Stand-in for the CAD host's data-model API: GeometryElement.
namespace Autodesk.Revit.DB
{
    public class GeometryElement : APIObject, System.Collections.Generic.IEnumerable<GeometryObject>
    {
        private readonly System.Collections.Generic.List<GeometryObject> m_objects = new System.Collections.Generic.List<GeometryObject>();

        public System.Collections.Generic.IEnumerator<GeometryObject> GetEnumerator() => m_objects.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => m_objects.GetEnumerator();
    }
}

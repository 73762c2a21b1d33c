// Stand-in for the CAD host's data-model API: TessellatedShapeBuilderResult, the geometry the tessellated shape builder made.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class TessellatedShapeBuilderResult : APIObject
    {
        private readonly List<GeometryObject> m_objects;

        internal TessellatedShapeBuilderResult(List<GeometryObject> objects) => m_objects = objects;

        /// <summary>Whether the builder made any geometry.</summary>
        public bool HasGeometry => m_objects.Count > 0;

        public IList<GeometryObject> GetGeometricalObjects() => new List<GeometryObject>(m_objects);
    }
}

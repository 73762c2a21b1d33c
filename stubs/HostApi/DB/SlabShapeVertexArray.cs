// Stand-in for the CAD host's data-model API: SlabShapeVertexArray, the vertices of a floor's edited shape.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class SlabShapeVertexArray : APIObject, IEnumerable
    {
        private readonly List<SlabShapeVertex> m_vertices;

        public SlabShapeVertexArray() => m_vertices = new List<SlabShapeVertex>();

        internal SlabShapeVertexArray(IEnumerable<SlabShapeVertex> vertices) => m_vertices = vertices.ToList();

        public int Size => m_vertices.Count;

        public IEnumerator GetEnumerator() => m_vertices.GetEnumerator();
    }
}

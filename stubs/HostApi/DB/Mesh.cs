// Stand-in for the CAD host's data-model API: Mesh, vertices joined into triangles.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Mesh : GeometryObject
    {
        private readonly int[] m_indices;

        /// <summary>Three vertex indices a triangle.</summary>
        public Mesh(IList<XYZ> vertices, IList<int> triangleIndices)
        {
            Vertices = vertices.ToList();
            m_indices = triangleIndices.ToArray();
        }

        public IList<XYZ> Vertices { get; }

        public int NumTriangles => m_indices.Length / 3;

        public Mesh get_Transformed(Transform transform) => new Mesh(Vertices.Select(transform.OfPoint).ToList(), m_indices);

        public MeshTriangle get_Triangle(int index) =>
            new MeshTriangle(this, (uint)m_indices[3 * index], (uint)m_indices[3 * index + 1], (uint)m_indices[3 * index + 2]);
    }
}

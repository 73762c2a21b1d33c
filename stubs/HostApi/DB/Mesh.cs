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

        /// <summary>One normal per triangle, from its corners' winding.</summary>
        public DistributionOfNormals DistributionOfNormals => DistributionOfNormals.OnEachFacet;

        public IList<XYZ> GetNormals() =>
            Enumerable.Range(0, NumTriangles).Select(t =>
            {
                XYZ a = Vertices[m_indices[3 * t]], b = Vertices[m_indices[3 * t + 1]], c = Vertices[m_indices[3 * t + 2]];
                XYZ n = (b - a).CrossProduct(c - a);
                return n.IsZeroLength() ? n : n.Normalize();
            }).ToList();

        public Mesh get_Transformed(Transform transform) => new Mesh(Vertices.Select(transform.OfPoint).ToList(), m_indices);

        public MeshTriangle get_Triangle(int index) =>
            new MeshTriangle(this, (uint)m_indices[3 * index], (uint)m_indices[3 * index + 1], (uint)m_indices[3 * index + 2]);
    }
}

// Stand-in for the CAD host's data-model API: Face, a planar face held as its triangulation.
using System;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Face : GeometryObject
    {
        private readonly Mesh m_mesh;

        public Face(Mesh mesh) => m_mesh = mesh;

        public ElementId MaterialElementId { get; set; } = ElementId.InvalidElementId;

        public double Area => Enumerable.Range(0, m_mesh.NumTriangles).Sum(i => TriangleCross(i).GetLength() / 2);

        public Mesh Triangulate() => m_mesh;

        /// <summary>The face is planar: its normal is the same at every point.</summary>
        public XYZ ComputeNormal(UV point) => TriangleCross(0).Normalize();

        /// <summary>The bounds of the vertices in the face's plane, measured from the first vertex along its first edge (u) and across it (v).</summary>
        public BoundingBoxUV GetBoundingBox()
        {
            MeshTriangle first = m_mesh.get_Triangle(0);
            XYZ origin = first.get_Vertex(0);
            XYZ u = first.get_Vertex(1).Subtract(origin).Normalize();
            XYZ v = ComputeNormal(null).CrossProduct(u);
            var us = m_mesh.Vertices.Select(p => p.Subtract(origin).DotProduct(u)).ToList();
            var vs = m_mesh.Vertices.Select(p => p.Subtract(origin).DotProduct(v)).ToList();
            return new BoundingBoxUV(us.Min(), vs.Min(), us.Max(), vs.Max());
        }

        private XYZ TriangleCross(int index)
        {
            MeshTriangle t = m_mesh.get_Triangle(index);
            return t.get_Vertex(1).Subtract(t.get_Vertex(0)).CrossProduct(t.get_Vertex(2).Subtract(t.get_Vertex(0)));
        }
    }
}

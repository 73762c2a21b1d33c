// Stand-in for the CAD host's data-model API: Solid, a closed shell of planar faces.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Solid : GeometryObject
    {
        public Solid(IEnumerable<Face> faces, IEnumerable<Edge> edges)
        {
            Faces.AddRange(faces);
            Edges.AddRange(edges);
        }

        public FaceArray Faces { get; } = new FaceArray();

        public EdgeArray Edges { get; } = new EdgeArray();

        /// <summary>The enclosed volume: the sum of the signed tetrahedra from the origin to each outward-wound triangle.</summary>
        public double Volume => Faces.Sum(f =>
        {
            Mesh m = f.Triangulate();
            return Enumerable.Range(0, m.NumTriangles).Select(m.get_Triangle)
                .Sum(t => t.get_Vertex(0).TripleProduct(t.get_Vertex(1), t.get_Vertex(2)) / 6);
        });

        public BoundingBoxXYZ GetBoundingBox()
        {
            var points = Faces.SelectMany(f => f.Triangulate().Vertices).ToList();
            return new BoundingBoxXYZ
            {
                Min = new XYZ(points.Min(p => p.X), points.Min(p => p.Y), points.Min(p => p.Z)),
                Max = new XYZ(points.Max(p => p.X), points.Max(p => p.Y), points.Max(p => p.Z))
            };
        }
    }
}

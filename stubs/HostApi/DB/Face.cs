// Stand-in for the CAD host's data-model API: Face, a planar face held as its triangulation.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Face : GeometryObject
    {
        private readonly Mesh m_mesh;
        private EdgeArrayArray m_edgeLoops;

        public Face(Mesh mesh) => m_mesh = mesh;

        public ElementId MaterialElementId { get; set; } = ElementId.InvalidElementId;

        /// <summary>The reference to the face as part of its element (set when the element takes the geometry).</summary>
        public Reference Reference { get; internal set; }

        public double Area => Enumerable.Range(0, m_mesh.NumTriangles).Sum(i => TriangleCross(i).GetLength() / 2);

        public Mesh Triangulate() => m_mesh;

        /// <summary>The face is planar: its normal is the same at every point.</summary>
        public XYZ ComputeNormal(UV point) => TriangleCross(0).Normalize();

        /// <summary>The face's plane: from the first vertex, u along the first edge and v across it.</summary>
        public Surface GetSurface() => Basis();

        private Plane Basis()
        {
            MeshTriangle first = m_mesh.get_Triangle(0);
            XYZ origin = first.get_Vertex(0);
            XYZ u = first.get_Vertex(1).Subtract(origin).Normalize();
            return Plane.CreateByOriginAndBasis(origin, u, ComputeNormal(null).CrossProduct(u));
        }

        /// <summary>The bounds of the vertices in the face's plane, measured from the first vertex along its first edge (u) and across it (v).</summary>
        public BoundingBoxUV GetBoundingBox()
        {
            Plane plane = Basis();
            var us = m_mesh.Vertices.Select(p => p.Subtract(plane.Origin).DotProduct(plane.XVec)).ToList();
            var vs = m_mesh.Vertices.Select(p => p.Subtract(plane.Origin).DotProduct(plane.YVec)).ToList();
            return new BoundingBoxUV(us.Min(), vs.Min(), us.Max(), vs.Max());
        }

        public XYZ Evaluate(UV point)
        {
            Plane plane = Basis();
            return plane.Origin.Add(plane.XVec.Multiply(point.U)).Add(plane.YVec.Multiply(point.V));
        }

        /// <summary>The point's foot on the face with its face coordinates and distance; null when the foot is off the face.</summary>
        public IntersectionResult Project(XYZ point)
        {
            Plane plane = Basis();
            plane.Project(point, out UV uv, out double distance);
            XYZ foot = Evaluate(uv);
            return Contains(foot) ? new IntersectionResult(foot, uv, Math.Abs(distance)) : null;
        }

        /// <summary>Where a line crosses the face: Overlap with the point, else Disjoint (a line in the face's plane counts as missing it).</summary>
        public SetComparisonResult Intersect(Curve curve, out IntersectionResultArray results)
        {
            results = new IntersectionResultArray();
            if (curve is not Line line)
                throw Structure.ReinforcementUtils.NotModeled("Intersecting faces with curves other than lines");
            Plane plane = Basis();
            double along = line.Direction.DotProduct(plane.Normal);
            if (Math.Abs(along) < 1.0e-12) return SetComparisonResult.Disjoint;
            double t = plane.Origin.Subtract(line.Origin).DotProduct(plane.Normal) / along;
            if (line.IsBound && (t < line.GetEndParameter(0) - 1.0e-9 || t > line.GetEndParameter(1) + 1.0e-9)) return SetComparisonResult.Disjoint;
            XYZ point = line.Origin.Add(line.Direction.Multiply(t));
            if (!Contains(point)) return SetComparisonResult.Disjoint;
            plane.Project(point, out UV uv, out _);
            results.Append(new IntersectionResult(point, uv, 0) { });
            return SetComparisonResult.Overlap;
        }

        /// <summary>Where two faces meet: the stretch of the line common to both planes that lies on both faces.</summary>
        public FaceIntersectionFaceResult Intersect(Face face, out Curve result)
        {
            result = null;
            Plane a = Basis(), b = face.Basis();
            XYZ direction = a.Normal.CrossProduct(b.Normal);
            if (direction.IsZeroLength()) return FaceIntersectionFaceResult.NonIntersecting;
            direction = direction.Normalize();
            // A point on both planes: the one nearest a's origin.
            double t = b.Origin.Subtract(a.Origin).DotProduct(b.Normal) / a.Normal.CrossProduct(direction).DotProduct(b.Normal);
            XYZ origin = a.Origin.Add(a.Normal.CrossProduct(direction).Multiply(t));
            (double, double)? span = Span(origin, direction), other = face.Span(origin, direction);
            if (span == null || other == null) return FaceIntersectionFaceResult.NonIntersecting;
            double start = Math.Max(span.Value.Item1, other.Value.Item1), end = Math.Min(span.Value.Item2, other.Value.Item2);
            if (end - start < 1.0e-6) return FaceIntersectionFaceResult.NonIntersecting;
            result = Line.CreateBound(origin.Add(direction.Multiply(start)), origin.Add(direction.Multiply(end)));
            return FaceIntersectionFaceResult.Intersecting;
        }

        /// <summary>The face's boundary: the triangle sides no other triangle shares, chained into loops.</summary>
        public EdgeArrayArray EdgeLoops
        {
            get
            {
                if (m_edgeLoops != null) return m_edgeLoops;
                var sides = new List<(int From, int To)>();
                for (int i = 0; i < m_mesh.NumTriangles; i++)
                {
                    MeshTriangle t = m_mesh.get_Triangle(i);
                    for (int k = 0; k < 3; k++) sides.Add(((int)t.get_Index(k), (int)t.get_Index((k + 1) % 3)));
                }
                var boundary = sides.Where(s => !sides.Contains((s.To, s.From))).ToList();
                m_edgeLoops = new EdgeArrayArray();
                while (boundary.Count > 0)
                {
                    var loop = new EdgeArray();
                    var side = boundary[0];
                    while (boundary.Remove(side))
                    {
                        var edge = new Edge(new[] { m_mesh.Vertices[side.From], m_mesh.Vertices[side.To] });
                        edge.Faces.Add(this);
                        loop.Add(edge);
                        side = boundary.FirstOrDefault(s => s.From == side.To);
                    }
                    m_edgeLoops.Add(loop);
                }
                return m_edgeLoops;
            }
        }

        public IList<CurveLoop> GetEdgesAsCurveLoops() => EdgeLoops.Select(loop => CurveLoop.Create(loop.Select(e => e.AsCurve()).ToList())).ToList();

        private bool Contains(XYZ point) => Enumerable.Range(0, m_mesh.NumTriangles).Any(i =>
        {
            MeshTriangle t = m_mesh.get_Triangle(i);
            XYZ n = TriangleCross(i);
            return Enumerable.Range(0, 3).All(k => t.get_Vertex((k + 1) % 3).Subtract(t.get_Vertex(k)).CrossProduct(point.Subtract(t.get_Vertex(k))).DotProduct(n) >= -1.0e-9);
        });

        /// <summary>The stretch of the line (in its own parameter) that lies on the face; null when none.</summary>
        private (double, double)? Span(XYZ origin, XYZ direction)
        {
            var ts = new List<double>();
            foreach (EdgeArray loop in EdgeLoops)
                foreach (Edge edge in loop)
                {
                    IList<XYZ> p = edge.Tessellate();
                    XYZ side = p[1].Subtract(p[0]);
                    XYZ cross = direction.CrossProduct(side);
                    if (cross.IsZeroLength()) continue;
                    XYZ between = p[0].Subtract(origin);
                    double s = between.CrossProduct(side).DotProduct(cross) / cross.DotProduct(cross);
                    double u = between.CrossProduct(direction).DotProduct(cross) / cross.DotProduct(cross);
                    if (u >= -1.0e-9 && u <= 1 + 1.0e-9) ts.Add(s);
                }
            return ts.Count < 2 ? null : (ts.Min(), ts.Max());
        }

        private XYZ TriangleCross(int index)
        {
            MeshTriangle t = m_mesh.get_Triangle(index);
            return t.get_Vertex(1).Subtract(t.get_Vertex(0)).CrossProduct(t.get_Vertex(2).Subtract(t.get_Vertex(0)));
        }
    }
}

// Stand-in for the steel host's managed API: a polyline through points (arcs at vertices are kept as bulge-free corners).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.AdvanceSteel.Geometry
{
    public class Polyline3d : Curve3d
    {
        private readonly List<Point3d> m_vertices = new List<Point3d>();
        private readonly List<VertexInfo> m_infos = new List<VertexInfo>();

        public Polyline3d()
        {
        }

        public Polyline3d(bool closed)
        {
            IsClosed = closed;
        }

        public Polyline3d(Point3d[] vertices, VertexInfo[] vertexInfo, bool closed, bool reserved)
        {
            foreach (Point3d p in vertices) m_vertices.Add(new Point3d(p));
            for (int i = 0; i < m_vertices.Count; i++) m_infos.Add(vertexInfo != null && i < vertexInfo.Length && vertexInfo[i] != null ? vertexInfo[i] : new VertexInfo());
            IsClosed = closed;
        }

        public bool IsClosed { get; set; }

        public Point3d[] Vertices => m_vertices.ToArray();

        public int VertexCount => m_vertices.Count;

        public void Append(Point3d p)
        {
            m_vertices.Add(new Point3d(p));
            m_infos.Add(new VertexInfo());
        }

        /// <summary>The arc data of each vertex (parallel to Vertices).</summary>
        public VertexInfo[] VertexInformation => m_infos.ToArray();

        /// <summary>A full circle: one vertex whose arc data gives centre and radius.</summary>
        public bool IsCircle => m_vertices.Count == 1 && m_infos[0].Type == VertexInfo.VertexInfoType.kArc;

        public void GetVertexAt(int index, out Point3d point) => point = new Point3d(m_vertices[index]);

        /// <summary>The normal of the polyline's plane (Newell's method; z when degenerate).</summary>
        public Vector3d Normal
        {
            get
            {
                if (IsCircle && m_infos[0].Normal != null) return new Vector3d(m_infos[0].Normal);
                var n = new Vector3d();
                for (int i = 0; i < m_vertices.Count; i++)
                {
                    Point3d a = m_vertices[i], b = m_vertices[(i + 1) % m_vertices.Count];
                    n.x += (a.y - b.y) * (a.z + b.z);
                    n.y += (a.z - b.z) * (a.x + b.x);
                    n.z += (a.x - b.x) * (a.y + b.y);
                }
                return n.IsZeroLength() ? Vector3d.kZAxis : n.Normalize();
            }
        }

        public Polyline3d TransformBy(Matrix3d m)
        {
            foreach (Point3d p in m_vertices) p.TransformBy(m);
            foreach (VertexInfo info in m_infos)
            {
                info.Center?.TransformBy(m);
                info.Normal?.TransformBy(m);
            }
            return this;
        }

        public override EntityType GetType() => EntityType.kPolyline;

        /// <summary>The polyline's segments, in order (corners are kept sharp).</summary>
        public void GetCurves(out Curve3d[] curves)
        {
            var list = new List<Curve3d>();
            for (int i = 0; i + 1 < m_vertices.Count; i++) list.Add(new LineSeg3d(m_vertices[i], m_vertices[i + 1]));
            if (IsClosed && m_vertices.Count > 2) list.Add(new LineSeg3d(m_vertices[m_vertices.Count - 1], m_vertices[0]));
            curves = list.ToArray();
        }

        public override Point3d GetClosestPointTo(Point3d p)
        {
            Point3d best = null;
            for (int i = 0; i + 1 < m_vertices.Count; i++)
            {
                Vector3d seg = m_vertices[i + 1].Subtract(m_vertices[i]);
                double len2 = seg.DotProduct(seg);
                double t = len2 == 0 ? 0 : System.Math.Max(0, System.Math.Min(1, p.Subtract(m_vertices[i]).DotProduct(seg) / len2));
                Point3d q = new Point3d(m_vertices[i]).Add(seg.Multiply(t));
                if (best == null || q.DistanceTo(p) < best.DistanceTo(p)) best = q;
            }
            return best ?? (m_vertices.Count > 0 ? new Point3d(m_vertices[0]) : null);
        }

        public override Polyline3d GetPolyline3d() => this;

        public void GetVertexInfoAt(int index, out VertexInfo info) => info = m_infos[index];

        public void Append(Point3d p, VertexInfo info, bool reserved)
        {
            m_vertices.Add(p);
            m_infos.Add(info ?? new VertexInfo());
        }

        /// <summary>Recomputes the cached data after the vertices changed (nothing is cached here).</summary>
        public void Reinitialize()
        {
        }

        /// <summary>The mean of the vertices.</summary>
        public Point3d GravityCenter => m_vertices.Count == 0 ? new Point3d(0, 0, 0) : new Point3d(m_vertices.Average(v => v.x), m_vertices.Average(v => v.y), m_vertices.Average(v => v.z));

        /// <summary>The normal of the polygon's plane.</summary>
        public Vector3d PolyNormal => Normal;

        /// <summary>True for the same vertices, in order, within the tolerance.</summary>
        public bool IsEqualTo(Polyline3d other, Tol tol) =>
            other != null && other.VertexCount == VertexCount && m_vertices.Select((p, i) => p.DistanceTo(other.m_vertices[i]) <= tol.EqualPoint).All(b => b);

        /// <summary>Projects the vertices onto the plane along the direction.</summary>
        public void Project(Plane plane, Vector3d direction)
        {
            for (int i = 0; i < m_vertices.Count; i++)
            {
                Point3d p = m_vertices[i];
                double d = (p - plane.PointOnPlane).DotProduct(plane.Normal) / direction.DotProduct(plane.Normal);
                m_vertices[i] = new Point3d(p.x - direction.x * d, p.y - direction.y * d, p.z - direction.z * d);
            }
        }

        /// <summary>The points where the polygons' edges cross (in the plane of the first, by x and y).</summary>
        public void IntersectWith(Polyline3d other, out Point3d[] points)
        {
            var found = new List<Point3d>();
            for (int i = 0; i < VertexCount; i++)
                for (int j = 0; j < other.VertexCount; j++)
                {
                    Point3d a = m_vertices[i], b = m_vertices[(i + 1) % VertexCount], c = other.m_vertices[j], d = other.m_vertices[(j + 1) % other.VertexCount];
                    double den = (b.x - a.x) * (d.y - c.y) - (b.y - a.y) * (d.x - c.x);
                    if (System.Math.Abs(den) < 1e-12) continue;
                    double t = ((c.x - a.x) * (d.y - c.y) - (c.y - a.y) * (d.x - c.x)) / den;
                    double u = ((c.x - a.x) * (b.y - a.y) - (c.y - a.y) * (b.x - a.x)) / den;
                    if (t >= 0 && t <= 1 && u >= 0 && u <= 1) found.Add(new Point3d(a.x + t * (b.x - a.x), a.y + t * (b.y - a.y), a.z + t * (b.z - a.z)));
                }
            points = found.ToArray();
        }

        /// <summary>True when the other polygon lies inside this one without touching it (by x and y).</summary>
        public bool IsDisjointInside(Polyline3d other)
        {
            IntersectWith(other, out Point3d[] crossings);
            return crossings.Length == 0 && other.m_vertices.All(Contains);
        }

        private bool Contains(Point3d p)
        {
            bool inside = false;
            for (int i = 0, j = VertexCount - 1; i < VertexCount; j = i++)
            {
                Point3d a = m_vertices[i], b = m_vertices[j];
                if ((a.y > p.y) != (b.y > p.y) && p.x < (b.x - a.x) * (p.y - a.y) / (b.y - a.y) + a.x) inside = !inside;
            }
            return inside;
        }
    }
}

// Stand-in for the steel host's managed API: a polyline through points (arcs at vertices are kept as bulge-free corners).
using System.Collections.Generic;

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
}
}

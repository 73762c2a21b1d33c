// Stand-in for the steel host's modelling API: a round notch at a beam end.
using Autodesk.AdvanceSteel.Geometry;

namespace Autodesk.AdvanceSteel.Modelling
{
    public class BeamMultiContourNotch : Feature
    {
        public BeamMultiContourNotch(Beam beam, Beam.eEnd end, Point3d center, Vector3d normal, Vector3d xDirection, double radius)
        {
            End = end;
            Center = new Point3d(center);
            Radius = radius;
            m_normal = new Vector3d(normal).Normalize();
            m_xDirection = new Vector3d(xDirection).Normalize();
        }

        /// <summary>A notch cut by the contour, drawn in the plane of the normal and x direction.</summary>
        public BeamMultiContourNotch(Beam beam, Beam.eEnd end, Polyline3d contour, Vector3d normal, Vector3d xDirection)
        {
            End = end;
            Contour = contour;
            Center = contour.VertexCount > 0 ? contour.Vertices[0] : new Point3d();
        }

        private readonly Vector3d m_normal, m_xDirection;

        public override eObjectType Type() => eObjectType.kBeamMultiContourNotch;

        public override bool IsKindOf(eObjectType type) => type == eObjectType.kFeature || base.IsKindOf(type);

        /// <summary>The notch's contour vertices; a round notch gives the square around its circle, in its plane.</summary>
        public void getContourPolygon(out Point3d[] polygon)
        {
            if (Contour != null)
            {
                polygon = Contour.Vertices;
                return;
            }
            Vector3d y = m_normal.CrossProduct(m_xDirection);
            polygon = new Point3d[4];
            int i = 0;
            foreach (var (u, v) in new[] { (-1, -1), (1, -1), (1, 1), (-1, 1) })
                polygon[i++] = Center + m_xDirection * (u * Radius) + y * (v * Radius);
        }

        public Polyline3d Contour { get; }

        public Beam.eEnd End { get; }
        public Point3d Center { get; }
        public double Radius { get; }
    }
}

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
        }

        /// <summary>A notch cut by the contour, drawn in the plane of the normal and x direction.</summary>
        public BeamMultiContourNotch(Beam beam, Beam.eEnd end, Polyline3d contour, Vector3d normal, Vector3d xDirection)
        {
            End = end;
            Contour = contour;
            Center = contour.VertexCount > 0 ? contour.Vertices[0] : new Point3d();
        }

        public Polyline3d Contour { get; }

        public Beam.eEnd End { get; }
        public Point3d Center { get; }
        public double Radius { get; }
    }
}

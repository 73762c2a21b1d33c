// Stand-in for the steel host's modelling API: a beam along a polyline.
using Autodesk.AdvanceSteel.Geometry;

namespace Autodesk.AdvanceSteel.Modelling
{
    public class PolyBeam : Beam
    {
        public PolyBeam(string sectionName, Polyline3d polyline, Vector3d up)
            : base(sectionName, polyline.Vertices[0], polyline.Vertices[polyline.VertexCount - 1], up)
        {
            Polyline = polyline;
        }

        public Polyline3d Polyline { get; }

        public Polyline3d GetPolyline() => Polyline;

        public void GetSystemlineCurve(ref Curve3d curve) => curve = Polyline;

        public override eObjectType Type() => eObjectType.kPolyBeam;
    }
}

// Stand-in for the steel host's modelling API: a straight beam.
using Autodesk.AdvanceSteel.Geometry;

namespace Autodesk.AdvanceSteel.Modelling
{
    public class StraightBeam : Beam
    {
        public StraightBeam(string sectionName, Point3d start, Point3d end, Vector3d up) : base(sectionName, start, end, up)
        {
        }

        public override eObjectType Type() => eObjectType.kStraightBeam;
    }
}

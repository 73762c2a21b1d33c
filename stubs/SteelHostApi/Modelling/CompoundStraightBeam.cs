// Stand-in for the steel host's modelling API: a straight compound beam.
using Autodesk.AdvanceSteel.Geometry;

namespace Autodesk.AdvanceSteel.Modelling
{
    public class CompoundStraightBeam : CompoundBeam
    {
        public CompoundStraightBeam(Point3d start, Point3d end, Vector3d up) : base("", start, end, up)
        {
        }
    }
}

// Stand-in for the steel host's modelling API: a cold-formed beam unfolded from its section line.
using Autodesk.AdvanceSteel.Geometry;

namespace Autodesk.AdvanceSteel.Modelling
{
    public class UnfoldedStraightBeam : Beam
    {
        public UnfoldedStraightBeam(Polyline3d sectionLine, Point3d start, Point3d end, Vector3d up, double bendRadius) : base("Unfolded#@§@#", start, end, up)
        {
            SectionLine = sectionLine;
            BendRadius = bendRadius;
        }

        public Polyline3d SectionLine { get; }
        public double BendRadius { get; }
    }
}

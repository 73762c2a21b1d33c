// Stand-in for the steel host's modelling API: a curved concrete beam.
using Autodesk.AdvanceSteel.Geometry;

namespace Autodesk.AdvanceSteel.Modelling
{
    public class ConcreteBentBeam : BentBeam
    {
        public ConcreteBentBeam(string sectionName, Vector3d up, Point3d start, Point3d end, Point3d pointOnArc) : base(sectionName, up, start, end, pointOnArc)
        {
        }
    }
}

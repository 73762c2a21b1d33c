// Stand-in for the steel host's modelling API: the base of curved beams.
using Autodesk.AdvanceSteel.Geometry;

namespace Autodesk.AdvanceSteel.Modelling
{
    public class BentBeamBase : Beam
    {
        protected BentBeamBase(string sectionName, Point3d start, Point3d end, Vector3d up) : base(sectionName, start, end, up)
        {
        }
    }
}

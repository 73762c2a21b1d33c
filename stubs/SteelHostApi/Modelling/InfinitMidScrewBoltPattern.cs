// Stand-in for the steel host's modelling API: a bolt grid centred on a point, with its x and y directions.
using Autodesk.AdvanceSteel.Geometry;

namespace Autodesk.AdvanceSteel.Modelling
{
    public class InfinitMidScrewBoltPattern : CountableScrewBoltPattern
    {
        public InfinitMidScrewBoltPattern(Point3d center, Vector3d xDirection, Vector3d yDirection)
        {
            Center = new Point3d(center);
        }

        public Point3d Center { get; }

        public override string ToString() => base.ToString() + " at " + Center;
    }
}

// Stand-in for the steel host's modelling API: a bolt group filling the rectangle between two corner points.
using Autodesk.AdvanceSteel.Geometry;

namespace Autodesk.AdvanceSteel.Modelling
{
    /// <summary>
    /// Centred between the corners; Length and Width are the diagonal's extents along the axes.
    /// </summary>
    public class FinitRectScrewBoltPattern : CountableScrewBoltPattern
    {
        public FinitRectScrewBoltPattern(Point3d corner1, Point3d corner2, Vector3d xAxis, Vector3d yAxis)
        {
            Vector3d x = new Vector3d(xAxis).Normalize(), y = new Vector3d(yAxis).Normalize();
            Point3d center = new Point3d((corner1.x + corner2.x) / 2, (corner1.y + corner2.y) / 2, (corner1.z + corner2.z) / 2);
            CS = new Matrix3d().SetCoordSystem(center, x, y, x.CrossProduct(y));
            Vector3d diagonal = corner2 - corner1;
            Length = System.Math.Abs(diagonal.DotProduct(x));
            Width = System.Math.Abs(diagonal.DotProduct(y));
        }

        public double Length { get; }
        public double Width { get; }
    }
}

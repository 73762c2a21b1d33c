// Stand-in for the steel host's modelling API: an anchor-bolt group.
namespace Autodesk.AdvanceSteel.Modelling
{
    public class AnchorPattern : BoltPattern
    {
        public override eObjectType Type() => eObjectType.kAnchorPattern;

        public AnchorPattern()
        {
        }

        /// <summary>Anchors filling the rectangle between the corners, on the axes.</summary>
        public AnchorPattern(Geometry.Point3d corner1, Geometry.Point3d corner2, Geometry.Vector3d xAxis, Geometry.Vector3d yAxis)
        {
            Geometry.Vector3d x = new Geometry.Vector3d(xAxis).Normalize(), y = new Geometry.Vector3d(yAxis).Normalize();
            CS = new Geometry.Matrix3d().SetCoordSystem(new Geometry.Point3d((corner1.x + corner2.x) / 2, (corner1.y + corner2.y) / 2, (corner1.z + corner2.z) / 2), x, y, x.CrossProduct(y));
        }
    }
}

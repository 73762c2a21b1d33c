// Stand-in for the steel host's managed API: a plane, by its height on the world Z axis and its normal.
namespace Autodesk.AdvanceSteel.Geometry
{
    public class Plane
    {
        public Plane(double originZ, Vector3d normal)
        {
            OriginZ = originZ;
            Normal = normal;
        }

        public double OriginZ { get; }
        public Vector3d Normal { get; }
    }
}

// Stand-in for the steel host's geometry API: angle constants.
namespace Autodesk.AdvanceSteel.Geometry
{
    public static class GeometryUtils
    {
        public const double PI = System.Math.PI;
        public const double PIDIV180 = System.Math.PI / 180.0;
    }
}

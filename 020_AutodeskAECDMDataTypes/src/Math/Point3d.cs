/*
 * An xyz value tagged with the point3d type id; coordinates are stored as given.
 */
using Autodesk.AECDM.DataTypes.Impl.Math;

namespace Autodesk.AECDM.DataTypes.Math
{
    public sealed class Point3d : XYZ
    {
        public Point3d(double x, double y, double z) : base("autodesk.math:point3d-2.0.0", x, y, z)  { }
    }
}

/*
 * A point geometry built from three doubles, stored as a Point3d under the key position.
 */
using Autodesk.AECDM.DataTypes.Math;

namespace Autodesk.AECDM.DataTypes.Geometry
{
    public sealed class Point : Geometry
    {
        public Point(double x, double y, double z) : base("autodesk.geometry:point-2.0.0")
        {
            this.AddProperty("position", new Point3d(x, y, z));
        }
    }
}

/*
 * Stores two caller-supplied points under the keys min and max, taking them as given.
 */
using Autodesk.AECDM.DataTypes.Math;

namespace Autodesk.AECDM.DataTypes.Geometry
{
    public sealed class BoundingBox3d : Geometry
    {
        public BoundingBox3d(Point3d min, Point3d max) : base("autodesk.geometry:boundingbox3d-2.0.0")
        {
            this.AddProperty("min", min);
            this.AddProperty("max", max);
        }
    }
}

/*
 * Describes a circle curve by a center point, a normal vector and a radius vector, stored
 * unchanged after the range property set by Curve.
 */
using Autodesk.AECDM.DataTypes.Math;

namespace Autodesk.AECDM.DataTypes.Geometry.Curve
{
    public sealed class Circle : Curve
    {
        public Circle(Paramrange range, Point3d center, Vector3d normal, MeasurableVector3d radius) : base("autodesk.geometry.curve:circle-2.0.0", range)
        {
            this.AddProperty("center", center);
            this.AddProperty("normal", normal);
            this.AddProperty("radius", radius);
        }
    }
}

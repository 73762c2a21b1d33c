/*
 * Describes a line curve by a position point and a direction vector, both stored as given after
 * the range.
 */
using Autodesk.AECDM.DataTypes.Math;

namespace Autodesk.AECDM.DataTypes.Geometry.Curve
{
    public sealed class Line : Curve
    {
        public Line(Paramrange range, Point3d _position, Vector3d _direction) : base("autodesk.geometry.curve:line-2.0.0", range)
        {
            this.AddProperty("position", _position);
            this.AddProperty("direction", _direction);
        }
    }
}

/*
 * Describes an ellipse curve by center, normal, a major radius vector and a plain double radius
 * ratio. Only the ratio is wrapped in a PrimitiveSingle; the other values are stored unchanged.
 */
using Autodesk.AECDM.DataTypes.Math;
using Autodesk.AECDM.TraversalAPI;

namespace Autodesk.AECDM.DataTypes.Geometry.Curve
{
    public sealed class Ellipse : Curve
    {
        public Ellipse(Paramrange range, Point3d center, Vector3d normal, MeasurableVector3d majorRadius, double radiusRatio) : base("autodesk.geometry.curve:ellipse-2.0.0", range)
        {
            this.AddProperty("center", center);
            this.AddProperty("normal", normal);
            this.AddProperty("majorRadius", majorRadius);
            this.AddProperty("radiusRatio", new PrimitiveSingle<double>(radiusRatio));
        }
    }
}

/*
 * Type ids for geometry and curve types. Base tags the geometry that Primitive wraps, and
 * Curve.Base tags the axis curve. The concrete curve ids sit under Curve, and BCurve is the only
 * one at minor version 1.
 */
namespace Autodesk.AECDM.DataTypes.Constants.TypeIds;
public static class Geometry
{
    public const string AffineTransform = "autodesk.geometry:transform.affine-1.0.0";
    public const string Base = "autodesk.geometry:geometry-2.0.0";
    public const string IdentityTransform = "autodesk.geometry:transform.identity-1.0.0";
    public const string Paramrange = "autodesk.geometry:paramrange-2.0.0";
    public const string ParamrangeType = "autodesk.geometry:paramrange.type-1.0.0";
    public const string Point = "autodesk.geometry:point-2.0.0";
    public const string Transform = "autodesk.geometry:transform-1.0.0";
    public const string BoundingBox3d = "autodesk.geometry:boundingbox3d-2.0.0";

    public static class Curve
    {
        public const string Base = "autodesk.geometry.curve:curve-2.0.0";
        public const string BCurve = "autodesk.geometry.curve:bcurve-2.1.0";
        public const string Circle = "autodesk.geometry.curve:circle-2.0.0";
        public const string Ellipse = "autodesk.geometry.curve:ellipse-2.0.0";
        public const string Line = "autodesk.geometry.curve:line-2.0.0";
        public const string Polyline = "autodesk.geometry.curve:polyline-2.0.0";
    }
}

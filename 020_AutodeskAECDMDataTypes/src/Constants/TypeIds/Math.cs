/*
 * Type ids for the math value types Matrix44d, Point3d and Vector3d.
 */
namespace Autodesk.AECDM.DataTypes.Constants.TypeIds;
public static class Math
{
    public const string Matrix44d = "autodesk.math:matrix44d-2.0.0";
    public const string Point3d = "autodesk.math:point3d-2.0.0";
    public const string Vector3d = "autodesk.math:vector3d-2.0.0";
}

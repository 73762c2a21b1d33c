using Autodesk.AdvanceSteel.Geometry;
using Autodesk.Revit.DB;

namespace Autodesk.SteelConnections.ASRvtGeomConversions
{
  /// <summary>
  /// Converts between the CAD host's geometry (feet) and the steel engine's (millimetres).
  /// </summary>
  public static class GeometryConversion
  {
    /// <summary>Millimetres in one foot.</summary>
    public const double MMPerFoot = 304.8;

    public static double ScaleToMM(double feet) => feet * MMPerFoot;

    public static Point3d ScaleToMM(Point3d pt) => new Point3d(pt.x * MMPerFoot, pt.y * MMPerFoot, pt.z * MMPerFoot);

    public static double ScaleToFeet(double mm) => mm / MMPerFoot;

    public static XYZ ScaleToFeet(XYZ pt) => new XYZ(pt.X / MMPerFoot, pt.Y / MMPerFoot, pt.Z / MMPerFoot);

    /// <summary>The same coordinates, unscaled.</summary>
    public static XYZ ToXYZ(Point3d pt) => new XYZ(pt.x, pt.y, pt.z);

    public static XYZ ToXYZ(Vector3d v) => new XYZ(v.x, v.y, v.z);

    public static Point3d ToPoint(XYZ pt) => new Point3d(pt.X, pt.Y, pt.Z);

    public static Vector3d ToVector(XYZ v) => new Vector3d(v.X, v.Y, v.Z);

    /// <summary>True when the two directions are parallel or opposite: their cross product is shorter than the tolerance.</summary>
    public static bool IsParallelTo(XYZ first, XYZ second, double tolerance) => first.Normalize().CrossProduct(second.Normalize()).GetLength() < tolerance;
  }
}

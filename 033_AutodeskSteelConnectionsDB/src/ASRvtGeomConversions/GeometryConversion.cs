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

    public static Point3d ScaleToMM(this Point3d pt) => new Point3d(pt.x * MMPerFoot, pt.y * MMPerFoot, pt.z * MMPerFoot);

    public static double ScaleToFeet(double mm) => mm / MMPerFoot;

    public static XYZ ScaleToFeet(XYZ pt) => new XYZ(pt.X / MMPerFoot, pt.Y / MMPerFoot, pt.Z / MMPerFoot);

    /// <summary>The same coordinates, unscaled.</summary>
    public static XYZ ToXYZ(Point3d pt) => new XYZ(pt.x, pt.y, pt.z);

    public static XYZ ToXYZ(Vector3d v) => new XYZ(v.x, v.y, v.z);

    public static Point3d ToPoint(this XYZ pt) => new Point3d(pt.X, pt.Y, pt.Z);

    public static Vector3d ToVector(this XYZ v) => new Vector3d(v.X, v.Y, v.Z);

    /// <summary>True when the two directions are parallel or opposite: their cross product is shorter than the tolerance.</summary>
    public static bool IsParallelTo(XYZ first, XYZ second, double tolerance) => first.Normalize().CrossProduct(second.Normalize()).GetLength() < tolerance;

    /// <summary>The transform (feet) as a steel matrix (millimetres).</summary>
    public static Matrix3d ToMatrix3d(this Transform t) =>
      new Matrix3d().SetCoordSystem(ScaleToMM(ToPoint(t.Origin)), ToVector(t.BasisX), ToVector(t.BasisY), ToVector(t.BasisZ));

    /// <summary>The steel matrix (millimetres) as a transform (feet).</summary>
    public static Transform ToTransform(Matrix3d m)
    {
      double[][] v = m.Values;
      var t = Transform.Identity;
      t.BasisX = new XYZ(v[0][0], v[1][0], v[2][0]);
      t.BasisY = new XYZ(v[0][1], v[1][1], v[2][1]);
      t.BasisZ = new XYZ(v[0][2], v[1][2], v[2][2]);
      t.Origin = new XYZ(ScaleToFeet(v[0][3]), ScaleToFeet(v[1][3]), ScaleToFeet(v[2][3]));
      return t;
    }

    public static XYZ ScaleToMM(XYZ pt) => new XYZ(pt.X * MMPerFoot, pt.Y * MMPerFoot, pt.Z * MMPerFoot);

    /// <summary>The curves' start points (millimetres) as a polyline.</summary>
    public static Polyline3d ToPolyline(CurveArray curves, bool closed)
    {
      var polyline = new Polyline3d(closed);
      foreach (Curve c in curves)
        polyline.Append(ScaleToMM(ToPoint(c.GetEndPoint(0))));
      return polyline;
    }
  }
}

namespace Autodesk.SteelConnections.ASRvtGeomConversions
{
  /// <summary>
  /// Tolerances of the geometry conversions and comparisons within them.
  /// </summary>
  public static class GeomUtils
  {
    public const double Eps9 = 1e-9;

    /// <summary>True when the two values differ by at most the tolerance.</summary>
    public static bool IsEqual(this double value, double other, double tolerance) => System.Math.Abs(value - other) <= tolerance;
  }
}

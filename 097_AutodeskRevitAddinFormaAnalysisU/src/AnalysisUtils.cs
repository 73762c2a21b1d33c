using System.Globalization;

namespace Autodesk.Revit.Addin.FormaAnalysisUI;

/// <summary>
/// Small numeric and text helpers shared by the analysis panels.
/// </summary>
internal static class AnalysisUtils
{
    private const double Tolerance = 1e-9;

    /// <summary>Whether two values differ by no more than the tolerance.</summary>
    internal static bool AlmostEqual(double a, double b, double tolerance = Tolerance) => Math.Abs(a - b) <= tolerance;

    /// <summary>
    /// The analysis circle as the page reads it: its centre in model coordinates and the site's latitude and
    /// longitude in degrees, as JSON.
    /// </summary>
    internal static string GenerateCircleString(double centerX, double centerY, double latitude, double longitude) =>
        string.Format(CultureInfo.InvariantCulture, "{{\"x\":{0},\"y\":{1},\"latitude\":{2},\"longitude\":{3}}}",
            centerX, centerY, latitude, longitude);
}

/*
 * Lets one double be compared with another as an extension call, by default within
 * Tolerance.RevitTolerance.
 */
using Autodesk.Revit.Addin.MEPSizingCalculator.Utils;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.Extensions;

internal static class DoubleExtensions
{
    public static bool WithinTolerence(this double a, double b, double tol = Tolerance.RevitTolerance) => Tolerance.WithinTolerence(a, b, tol);
}

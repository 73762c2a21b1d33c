/*
 * Compares doubles for near-equality: true only when the absolute difference is strictly below tol
 * (1e-9 by default), so a difference of exactly 1e-9 returns false.
 */
using System;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.Utils;

internal static class Tolerance
{
    public const double RevitTolerance = 1e-9; // => 1/1,000,000,000

    public static bool WithinTolerence(double a, double b, double tol = RevitTolerance)
    {
        double d = a - b;
        return Math.Abs(d) < tol;
    }
}

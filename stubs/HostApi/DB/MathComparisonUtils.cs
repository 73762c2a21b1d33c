// Stand-in for the CAD host's data-model API: MathComparisonUtils, compares numbers within the host's tolerance.
using System;

namespace Autodesk.Revit.DB
{
    public static class MathComparisonUtils
    {
        private const double Tolerance = 1.0e-9;

        public static bool IsAlmostEqual(double value1, double value2) => Math.Abs(value1 - value2) < Tolerance;

        public static bool IsAlmostZero(double value) => Math.Abs(value) < Tolerance;

        public static bool IsLessThan(double value1, double value2) => value1 < value2 - Tolerance;

        public static bool IsGreaterThan(double value1, double value2) => value1 > value2 + Tolerance;

        public static bool IsLessThanOrAlmostEqual(double value1, double value2) => value1 < value2 + Tolerance;

        public static bool IsGreaterThanOrAlmostEqual(double value1, double value2) => value1 > value2 - Tolerance;
    }
}

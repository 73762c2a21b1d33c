/*
 * Compares doubles with a fixed absolute tolerance of 1E-6, so a value like 5E-7 counts as zero
 * and is neither positive nor negative. NaN is never almost equal to anything.
 */
using System;

namespace InventorToRFA
{
    public static class ExtensionUtils
    {
        private const double Tolerance = 1E-6;

        public static bool IsAlmostEqualTo(this double lhs, double rhs)
        {
            return Math.Abs(lhs - rhs) < Tolerance;
        }

        public static bool IsZero(this double lhs)
        {
            return lhs.IsAlmostEqualTo(0);
        }

        public static bool IsPositive(this double lhs)
        {
            return lhs > Tolerance;
        }

        public static bool IsNegative(this double lhs)
        {
            return lhs < -Tolerance;
        }
    }
}

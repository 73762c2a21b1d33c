using System;

namespace Autodesk.Reinforcement.Utilities
{
    /// <summary>
    /// Comparisons of lengths and cosines within tolerances, and the tolerances the rebar servers
    /// use (lengths in feet, the host's internal unit).
    /// </summary>
    public static class DoubleUtils
    {
        private const double Epsilon = 1.0e-9;

        /// <summary>The host's vertex tolerance: points closer than this are drawn as one.</summary>
        public static double drawTolerance = 0.0005233;

        /// <summary>The host's shortest allowed curve; the servers set it from the application.</summary>
        public static double ShortCurveLenghtTollerance = 0.00256;

        public static void SetShortCurveLenghtTollerance(double tolerance) { ShortCurveLenghtTollerance = tolerance; }

        public static bool AreEqual(double a, double b) { return AreEqual(a, b, Epsilon); }

        public static bool IsAlmostEqual(this double a, double b) { return AreEqual(a, b); }

        public static bool IsAlmostZero(this double a) { return IsZero(a); }

        public static bool IsGreaterThan(this double a, double b) { return a > b + Epsilon; }

        public static bool IsGreaterThanOrAlmostEqual(this double a, double b) { return a > b - Epsilon; }

        public static bool AreEqual(double a, double b, double tolerance) { return Math.Abs(a - b) <= tolerance; }

        public static bool IsZero(double a) { return IsZero(a, Epsilon); }

        public static bool IsZero(double a, double tolerance) { return Math.Abs(a) <= tolerance; }

        /// <summary>A missing value is not zero.</summary>
        public static bool IsZero(double? a, double tolerance) { return a.HasValue && IsZero(a.Value, tolerance); }

        public static bool IsLessThan(double a, double b) { return IsLessThan(a, b, Epsilon); }

        public static bool IsLessThan(double a, double b, double tolerance) { return a < b - tolerance; }

        public static bool IsLessOrAlmostEqual(double a, double b) { return IsLessOrAlmostEqual(a, b, Epsilon); }

        public static bool IsLessOrAlmostEqual(double a, double b, double tolerance) { return a <= b + tolerance; }

        /// <summary>The larger value; the first when the two are equal within the tolerance.</summary>
        public static double Max(double a, double b, double tolerance = Epsilon) { return AreEqual(a, b, tolerance) || a > b ? a : b; }

        /// <summary>The smaller value; the first when the two are equal within the tolerance.</summary>
        public static double Min(double a, double b, double tolerance = Epsilon) { return AreEqual(a, b, tolerance) || a < b ? a : b; }

        public static double GetTolerance() { return Epsilon; }

        public static double GetIntersectionEpsilon() { return 1.0e-6; }

        public static double GetDistToFaceTolerance() { return 1.0e-4; }

        public static double ColiniarityTol() { return 1.0e-6; }

        public static double GetCollinearityTreshold() { return 1.0e-6; }

        public static double GetAngleEpsilon() { return 1.0e-6; }

        public static double OffsetTolerance() { return 1.0e-6; }

        /// <summary>5 mm in feet.</summary>
        public static double GetFiveMillimetersTolerance() { return 5.0 / 304.8; }

        /// <summary>How many bar diameters a curve added by an extension must be at least.</summary>
        public static double GetExtendedCurveLengthDiameterMultiplier() { return 1.0; }

        public static int GetNumberOfIsolines() { return 20; }

        /// <summary>The relative difference of length under which an isoline's start and end count as the same point.</summary>
        public static double GetSameStartEndPointIsolineTolerance() { return 0.05; }

        public static double GetSamplePointsTolerance() { return 0.01; }

        /// <summary>Angles in radians.</summary>
        public static double GetToleranceBetweenTangentFaces() { return DegreesToRadians(1); }

        public static double GetToleranceBetweenHookPlaneNormals() { return DegreesToRadians(1); }

        public static double GetExtendAngleLimit() { return DegreesToRadians(45); }

        /// <summary>The cosine under which two directions no longer point the same way.</summary>
        public static double PositiveCosine() { return Epsilon; }

        public static double Cos3Degree() { return Math.Cos(DegreesToRadians(3)); }

        public static double Cos40Degree() { return Math.Cos(DegreesToRadians(40)); }

        public static double Cos83Degree() { return Math.Cos(DegreesToRadians(83)); }

        private static double DegreesToRadians(double degrees) { return degrees * Math.PI / 180; }
    }
}

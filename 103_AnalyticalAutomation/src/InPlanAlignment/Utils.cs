/*
 * Provides tolerance-based number helpers and 2D line algebra for grouping lines in plan. A line
 * is stored as a tuple (A, B, C) for Ax + By + C = 0, and angles are in degrees, folded into [0,
 * 180) and snapped to 0 or 90 within GridLineCluster.AngleDeviation. BuildDataPoints ties the
 * helpers together: it projects a Dynamo line onto a reference plane, then ComputeLineEquation
 * derives the coefficients through ComputeLineCoefficients and the rounded angle through
 * GetAproximateAngle. The remaining helpers measure distances, turn coefficients into direction
 * vectors, scale or truncate coefficients, and merge the lines of two clusters.
 */
using Autodesk.DesignScript.Geometry;
using DynamoRevitExtensionsTeltaLia.RvtElementsSuppsDynRvt;
using System;
using Point = Autodesk.DesignScript.Geometry.Point;
using Vector = Autodesk.DesignScript.Geometry.Vector;

namespace AnalyticalAutomation.InPlanAlignment
{
    internal static class Utils
    {
        /// <summary>
        /// This default tolerance is also the rounding step used by GetPreciseVal.
        /// </summary>
        private const double DoublePrecision=0.001;

        /// <summary>
        /// The test is inclusive: a difference of exactly tol counts as equal.
        /// </summary>
        public static bool AlmostEqual(double d1, double d2, double tol=DoublePrecision)
        {
            return Math.Abs(d1 - d2) <= tol;
        }

        public static bool IsLessThan(double d1, double d2, double tol=DoublePrecision)
        {
            // d1 must be below d2 by more than the tolerance. For example, 1.0 against 1.0005
            // gives false, while 1.0 against 1.01 gives true.
            return d1 < d2 && !AlmostEqual(d1, d2, tol);
        }

        public static double GetPreciseVal(double val)
        {
            // Rounds to the nearest multiple of 0.001. For example, 12.34567 becomes 12345.67
            // steps, Math.Round makes that 12346 (halves go to the even neighbour), and the result
            // is 12.346.
            return DoublePrecision * Math.Truncate(Math.Round(val/ DoublePrecision));
        }

        public static double NormaliseAngle(double angle)
        {
            // In C#, % keeps the sign of the dividend, so -30 gives -30, which becomes 330 and
            // then 150; a direction and its opposite therefore share one angle.
            double normalized = angle % 360;
            if (normalized < 0)
            {
                normalized += 360; // Ensure positive
            }
            return normalized >= 180 ? normalized-180:normalized; // Normalize to  [0, 180)
        }
        public static double GetAproximateAngle(double angle)
        {
            // The angle is rounded first and then folded. Values within AngleDeviation of 90 snap
            // to 90. Values near 0, or just under 180 such as 179.9, snap to 0.
            double dNewAngle = NormaliseAngle(GetPreciseVal(angle));
                if (AlmostEqual(dNewAngle, 90,GridLineCluster.AngleDeviation))
                {
                    dNewAngle = 90;
                }
                else if (AlmostEqual(dNewAngle, 0, GridLineCluster.AngleDeviation) || AlmostEqual(dNewAngle, 180, GridLineCluster.AngleDeviation))
                {
                    dNewAngle = 0;
                }
            return dNewAngle;

        }

        /// <summary>
        /// Calculates the distance from a 2D point to a line defined by the line coefficients.
        /// The line is represented in the form: lc.Item1 * x + lc.Item2 * y + lc.Item3 = 0.
        /// </summary>
        /// <param name="point">The 2D point for which to calculate the distance.</param>
        /// <param name="lc">The line coefficients as a Tuple: (A, B, C) representing the line equation A*x + B*y + C = 0.</param>
        /// <returns>The perpendicular distance from the point to the line.</returns>
        public static double DistanceFromPointToLine(Autodesk.DesignScript.Geometry.Point point, Tuple<double, double, double> lc)
        {
            // Compute distance using the formula |A*x + B*y + C| / sqrt(A^2 + B^2)
            return Math.Abs(lc.Item1 * point.X + lc.Item2 * point.Y + lc.Item3) / Math.Sqrt(Math.Pow(lc.Item1, 2) + Math.Pow(lc.Item2, 2));
        }

        /// <summary>
        /// The direction of Ax + By + C = 0 is (B, -A), scaled here to (1, -A/B). A of about zero
        /// means a horizontal line, so the X axis is returned; B of about zero means a vertical
        /// line, so the Y axis is returned. For example, (1, 1, 0) gives (1, -1, 0) normalised.
        /// </summary>
        public static Vector GetVectorFromLine(Tuple<double, double, double> lc)
        {
            if (AlmostEqual(lc.Item1, 0, DoublePrecision))
            {
                return Vector.XAxis();
            }
            if (AlmostEqual(lc.Item2, 0, DoublePrecision))
            {
                return Vector.YAxis();
            }
            return Vector.ByCoordinates(1.0, -lc.Item1 / lc.Item2, 0.0).Normalized();
        }
        public static Tuple<double, double, double> GetLineInDirection(double angle)
        {

            // The angle is converted to radians, and Abs lets -90 and -180 match the same special
            // cases as 90 and 180. Near 90 the line is x = 0; near 0 or 180 it is y = 0.
            double rad = angle * Math.PI / 180.0;
            double tolRad = GridLineCluster.AngleDeviation * Math.PI / 180.0;
            if (AlmostEqual(Math.Abs(rad), Math.PI * 0.5, tolRad))
            {
                return new Tuple<double, double, double>(1, 0, 0);
            }
            if (AlmostEqual(Math.Abs(rad), 0, tolRad) || AlmostEqual(Math.Abs(rad), Math.PI, tolRad))
            {

                return new Tuple<double, double, double>(0, 1, 0);
            }
            // A line through the origin at angle θ is y = tan(θ)x, that is -tan(θ)x + y = 0. For
            // example, 60 degrees gives (-1.732, 1, 0), which scales to (-1, 0.577, 0).
            Tuple<double, double, double> lc = new Tuple<double, double, double>(-Math.Tan(rad), 1, 0);
            return NormalizeLineCoefficients(lc);
        }
        public static Tuple<double, double, double> ComputeLineCoefficients(Point A, Point B)
        {
            //vertical line
            if (AlmostEqual(A.X, B.X, DoublePrecision) || AlmostEqual(B.X - A.X, 0, DoublePrecision))
            {
                // A vertical line x = A.X becomes (1, 0, -A.X); the two tests in the condition
                // above compare the same X difference.
                return new Tuple<double, double, double>(1, 0, -A.X);
            }

            //horizontal line
            if (AlmostEqual(A.Y, B.Y, DoublePrecision) || AlmostEqual(B.Y - A.Y, 0, DoublePrecision))
            {
                return new Tuple<double, double, double>(0, 1, -A.Y);
            }
            //oblique line
            double A1 = A.Y - B.Y;
            double B1 = B.X - A.X;
            double C1 = B.Y * A.X - B.X * A.Y;
            return new Tuple<double, double, double>(A1, B1, C1);
        }
        public static int GetRationalVal(double val, double dPrecision)
        {
            // The quotient is truncated toward zero. For example, 2.5678 with a step of 0.01 gives
            // 256, and -2.5678 gives -256.
            return (int)Math.Truncate(val / dPrecision);
        }
        public static Tuple<int, int, int> GetRational(Tuple<double, double, double> lc, double dPrecision)
        {
            return new Tuple<int, int, int>(GetRationalVal(lc.Item1, dPrecision), GetRationalVal(lc.Item2, dPrecision), GetRationalVal(lc.Item3, dPrecision));
        }

        public static Tuple<double, double, double> NormalizeLineCoefficients(Tuple<double, double, double> lc)
        {
            // Dividing by the larger of |A| and |B| makes that coefficient ±1. If both are zero,
            // every result is NaN or infinite.
            double maxCoeff = Math.Max(Math.Abs(lc.Item1), Math.Abs(lc.Item2));
            return new Tuple<double, double, double>
            (
                lc.Item1 / maxCoeff,
                lc.Item2 / maxCoeff,
                lc.Item3 / maxCoeff
            );
        }
        public static double DistanceBetweenLines(Tuple<double, double, double> lc1, Tuple<double, double, double> lc2)
        {

            // Only lc1's A and B are used, so the result is a true distance only when lc2 has the
            // same A and B. For example, (1, 0, -2) and (1, 0, -5) give |-5 + 2| / 1 = 3.
            var (A1, B1, C1) = lc1;
            var (_, _, C2) = lc2;

            // Calculate distance (note: denominator same)
            return Math.Abs(C2 - C1) / (Math.Sqrt(Math.Pow(A1, 2) + Math.Pow(B1, 2)));
        }
       
        public static Tuple<double, double, double> GetClustersMergeLine(ClusterCentre cc1, ClusterCentre cc2)
        {
            // A null cluster yields null. A high-priority cluster keeps its own line, and cc1 wins
            // when both are high priority. Otherwise the coefficients are averaged: (1, 0, -2) and
            // (1, 0, -4) give (1, 0, -3), the line x = 3 halfway between them.
            if (cc1 == null || cc2 == null)
            {
                return null;
            }
            if (cc1.IsHighPriorityCluster)
            {
                return cc1.ClusterLocation.LineCoefficients;
            }
            if (cc2.IsHighPriorityCluster)
            {
                return cc2.ClusterLocation.LineCoefficients;
            }
            var (a1, b1, c1) = cc1.ClusterLocation.LineCoefficients;
            var (a2, b2, c2) = cc2.ClusterLocation.LineCoefficients;
            double dA = a1 + a2;
            double dB = b1 + b2;
            double dC = c1 + c2;
            return new Tuple<double, double, double>(dA / 2, dB / 2, dC / 2);

        }
        /// <summary>
        /// If both endpoints project to almost the same point on the plane, the line runs along the
        /// plane's normal; the using blocks dispose each temporary point.
        /// </summary>
        public static bool IsVerticalOnPlane(Plane refPlane, Line line)
        {
            if (refPlane == null || line == null)
            {
                return false;
            }
            using (Autodesk.DesignScript.Geometry.Point startPoint = line.StartPoint)
            {
                using (Autodesk.DesignScript.Geometry.Point endPoint = line.EndPoint)
                {
                    using (Autodesk.DesignScript.Geometry.Point projectedStartPoint = startPoint.ProjectOnPlane(refPlane))
                    {
                        using (Autodesk.DesignScript.Geometry.Point projectedEndPoint = endPoint.ProjectOnPlane(refPlane))
                        {
                            if (projectedStartPoint.IsAlmostEqualTo(projectedEndPoint))
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }
        public static Tuple<double, double, double> ComputeLineEquation(Plane refPlane, Line line, ref double angle)
        {
            if (line == null || refPlane == null)
            {
                return null;
            }
            // This placeholder is always replaced once both inputs are non-null. The coefficients
            // use only the X and Y of the projected points.
            Tuple<double, double, double> lc = new Tuple<double, double, double>(0, 0, 0);
            using (Autodesk.DesignScript.Geometry.Point startPoint = line.StartPoint)
            {
                using (Autodesk.DesignScript.Geometry.Point endPoint = line.EndPoint)
                {
                    using (Autodesk.DesignScript.Geometry.Point projectedStartPoint = startPoint.ProjectOnPlane(refPlane))
                    {
                        using (Autodesk.DesignScript.Geometry.Point projectedEndPoint = endPoint.ProjectOnPlane(refPlane))
                        {
                            lc = ComputeLineCoefficients(projectedStartPoint, projectedEndPoint);

                        }
                    }
                }
            }
            // atan2(-A, B) is the angle of the direction (B, -A). For example, a vertical line (1,
            // 0, c) gives -90, which folds to 90, and (-1, 2, 0) gives about 26.565.
            angle = GetAproximateAngle(Math.Atan2(-lc.Item1, lc.Item2) * 180 / Math.PI);
            return lc;

        }

        /// <summary>
        /// The plain 2D dot product of two UV values; DistanceTo below is their Euclidean distance.
        /// </summary>
        public static double Dot(this UV p1, UV val)
        {
            return p1.U * val.U + p1.V * val.V;
        }
        public static double DistanceTo(this UV p1, UV val)
        {
            return Math.Sqrt(Math.Pow(p1.U - val.U, 2) + Math.Pow(p1.V - val.V, 2));
        }

        /// <summary>
        /// Both outputs stay null when either input is null. Otherwise the data point receives the
        /// projected start point and the coefficients, and the direction point receives the rounded
        /// angle and the line length paired with 1.
        /// </summary>
        public static void BuildDataPoints(Plane refPlane, Line line, out DataPoint dataPoint, out DirDataPoint dirDataPoint)
        {
            dataPoint = null;
            dirDataPoint = null;
            if (refPlane == null || line == null)
            {
                return ;
            }

            double dAngle = 0.0;
            Tuple<double, double, double> lc = ComputeLineEquation(refPlane, line, ref dAngle);
            if (lc != null)
            {
                dataPoint = new DataPoint();
                dirDataPoint = new DirDataPoint();
                dataPoint.StartPoint = line.StartPoint.ProjectOnPlane(refPlane);
                dataPoint.Lines.Add(lc);
                dirDataPoint.Angle = dAngle;
                dirDataPoint.prLength = new Tuple<double, int>(line.Length, 1);
            }
        }

    }
}

using System;
using Autodesk.DesignScript.Geometry;

namespace Analytical.DSExtension.Extension
{
    /// <summary>
    /// A line in the plan given by the coefficients of a x + b y + c = 0, with the frame it
    /// defines: U along the line, V across it (the signed distance from the line).
    /// </summary>
    public class LineSegment
    {
        public LineSegment(Tuple<double, double, double> lineCoefficients)
        {
            LineCoefficients = lineCoefficients;
        }

        public Tuple<double, double, double> LineCoefficients { get; }

        /// <summary>The point's coordinates in the line's frame.</summary>
        public UV UVTransform(UV point)
        {
            var (a, b, c) = LineCoefficients;
            var length = Math.Sqrt(a * a + b * b);
            return UV.ByCoordinates((b * point.U - a * point.V) / length, (a * point.U + b * point.V + c) / length);
        }
    }
}

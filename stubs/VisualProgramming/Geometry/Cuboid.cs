// Stand-in for the visual-programming host's geometry library: Cuboid, an axis-aligned box solid.
using System;
using System.Linq;

namespace Autodesk.DesignScript.Geometry
{
    public class Cuboid : Solid
    {
        private readonly Point _min, _max;

        internal Cuboid(Point min, Point max)
        {
            _min = min;
            _max = max;
        }

        /// <summary>A line meets the box when its segment crosses all three slabs at once; other geometry by bounding boxes.</summary>
        public override bool DoesIntersect(Geometry other)
        {
            if (!(other is Line line)) return base.DoesIntersect(other);
            double t0 = 0, t1 = 1;
            double[] s = { line.StartPoint.X, line.StartPoint.Y, line.StartPoint.Z }, e = { line.EndPoint.X, line.EndPoint.Y, line.EndPoint.Z };
            double[] lo = { _min.X, _min.Y, _min.Z }, hi = { _max.X, _max.Y, _max.Z };
            for (int i = 0; i < 3; i++)
            {
                var d = e[i] - s[i];
                if (Math.Abs(d) < Tolerance)
                {
                    if (s[i] < lo[i] - Tolerance || s[i] > hi[i] + Tolerance) return false;
                    continue;
                }
                double a = (lo[i] - Tolerance - s[i]) / d, b = (hi[i] + Tolerance - s[i]) / d;
                t0 = Math.Max(t0, Math.Min(a, b));
                t1 = Math.Min(t1, Math.Max(a, b));
            }
            return t0 <= t1;
        }

        /// <summary>
        /// A rotation gives the axis-aligned box around the moved corners here, whereas in the real
        /// library the solid keeps its rotated shape.
        /// </summary>
        internal override Geometry Transform(Func<Point, Point> point, Func<Vector, Vector> vector)
        {
            var corners = ExtentPoints().Select(point).ToArray();
            return new Cuboid(Point.ByCoordinates(corners.Min(p => p.X), corners.Min(p => p.Y), corners.Min(p => p.Z)),
                              Point.ByCoordinates(corners.Max(p => p.X), corners.Max(p => p.Y), corners.Max(p => p.Z)));
        }

        internal override Point[] ExtentPoints() => new[] { _min, _max };
    }
}

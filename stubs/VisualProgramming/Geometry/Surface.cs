// Stand-in for the visual-programming host's geometry library: Surface, here a planar region bounded by an outer loop and holes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.DesignScript.Geometry
{
    public class Surface : Geometry
    {
        private readonly Curve[][] _loops;
        private readonly Plane _plane;

        private protected Surface()
        {
        }

        /// <summary>Loops are closed chains of curves, the outer one first.</summary>
        internal Surface(Curve[][] loops)
        {
            _loops = loops;
            _plane = PlaneOf(loops[0]);
            if (loops.SelectMany(l => l).SelectMany(c => c.Samples()).Any(p => Math.Abs(_plane.SignedDistance(p)) > 1e-4))
                throw new ArgumentException("The loops are not planar.");
        }

        /// <summary>The region a closed planar curve bounds.</summary>
        public static Surface ByPatch(Curve closedCurve)
        {
            var curves = closedCurve is PolyCurve polyCurve ? polyCurve.Curves() : new[] { closedCurve };
            if (!closedCurve.IsClosed)
                throw new ArgumentException("The curve is not closed.");
            return new Surface(new[] { curves });
        }

        public static Surface ByPerimeterPoints(IEnumerable<Point> points)
        {
            var list = points.ToList();
            if (list.Count < 3)
                throw new ArgumentException("A surface needs three perimeter points.");
            return ByPatch(PolyCurve.ByPoints(list, true));
        }

        /// <summary>One surface is its own union; merging several regions needs a modelling kernel the stand-in does not have.</summary>
        public static Surface ByUnion(IEnumerable<Surface> surfaces)
        {
            var list = surfaces.ToList();
            if (list.Count == 1)
                return list[0];
            throw new NotSupportedException("The geometry stand-in does not unite surfaces.");
        }

        /// <summary>The region with the tools' outer regions cut out as holes (tools lying inside it, in its plane).</summary>
        public Surface Difference(IEnumerable<Surface> tools) =>
            new Surface(_loops.Concat(tools.Select(t => t.Parts[0]._loops[0])).ToArray());

        internal virtual Surface[] Parts => new[] { this };

        public virtual Face[] Faces => new[] { new Face(this, _loops) };

        public Edge[] Edges => Parts.SelectMany(s => s._loops.SelectMany(l => l)).Select(c => new Edge(c)).ToArray();

        /// <summary>Each loop's curves' start points, in loop order: edge i runs from vertex i to the next.</summary>
        public Vertex[] Vertices => Parts.SelectMany(s => s._loops.SelectMany(l => l)).Select(c => new Vertex(c.StartPoint)).ToArray();

        /// <summary>The surface's faces as separate surfaces.</summary>
        public Geometry[] Explode() => Parts.Select(p => new Surface(p._loops)).ToArray<Geometry>();

        public Curve[] PerimeterCurves() => Parts.SelectMany(s => s._loops.SelectMany(l => l)).ToArray();

        public double Perimeter => PerimeterCurves().Sum(c => c.Length);

        /// <summary>The outer loop's area less the holes'.</summary>
        public double Area => Parts.Sum(s => Math.Abs(s.LoopArea(s._loops[0])) - s._loops.Skip(1).Sum(l => Math.Abs(s.LoopArea(l))));

        public Vector NormalAtParameter(double u = 0.5, double v = 0.5) => Parts[0]._plane.Normal;

        /// <summary>The normal where the point lies; the stand-in's surfaces are planar, so it is the surface's normal.</summary>
        public Vector NormalAtPoint(Point point) => NormalAtParameter();

        /// <summary>The line of constant v (direction 0) or constant u (direction 1) across the parameter range.</summary>
        public Curve GetIsoline(int isoDirection, double parameter) => isoDirection == 0
            ? Line.ByStartPointEndPoint(PointAtParameter(0, parameter), PointAtParameter(1, parameter))
            : Line.ByStartPointEndPoint(PointAtParameter(parameter, 0), PointAtParameter(parameter, 1));

        /// <summary>Parameters span the outer loop's extent along the plane's axes.</summary>
        public Point PointAtParameter(double u = 0.5, double v = 0.5)
        {
            var part = Parts[0];
            var local = part._loops[0].SelectMany(c => c.Samples()).Select(part._plane.ToLocal).ToList();
            double u0 = local.Min(p => p.u), u1 = local.Max(p => p.u), v0 = local.Min(p => p.v), v1 = local.Max(p => p.v);
            return part._plane.FromLocal(u0 + u * (u1 - u0), v0 + v * (v1 - v0));
        }

        public override Point ClosestPointTo(Point point)
        {
            return Parts.Select(part =>
            {
                var projected = part._plane.ClosestPointTo(point);
                return part.Contains(projected) ? projected : part.PerimeterCurves().Select(c => c.ClosestPointTo(point)).OrderBy(p => p.DistanceTo(point)).First();
            }).OrderBy(p => p.DistanceTo(point)).First();
        }

        /// <summary>Whether a point of the region's plane lies inside the outer loop and outside the holes.</summary>
        internal bool Contains(Point point)
        {
            var local = _plane.ToLocal(point);
            bool Inside(Curve[] loop)
            {
                var polygon = loop.SelectMany(c => c.Samples()).Select(_plane.ToLocal).ToList();
                var inside = false;
                for (int i = 0, j = polygon.Count - 1; i < polygon.Count; j = i++)
                {
                    if ((polygon[i].v > local.v) != (polygon[j].v > local.v) &&
                        local.u < (polygon[j].u - polygon[i].u) * (local.v - polygon[i].v) / (polygon[j].v - polygon[i].v) + polygon[i].u)
                        inside = !inside;
                }
                return inside;
            }
            return Inside(_loops[0]) && !_loops.Skip(1).Any(Inside);
        }

        private double LoopArea(Curve[] loop)
        {
            var polygon = loop.SelectMany(c => c.Samples()).Select(_plane.ToLocal).ToList();
            double area = 0;
            for (int i = 0, j = polygon.Count - 1; i < polygon.Count; j = i++)
                area += polygon[j].u * polygon[i].v - polygon[i].u * polygon[j].v;
            return area / 2;
        }

        /// <summary>
        /// Cuts a region bounded by straight edges with the plane and returns the pieces, less the
        /// piece the point lies in (a point on the plane keeps both).
        /// </summary>
        public Geometry[] Trim(Plane plane, Point selectPoint)
        {
            if (Parts.Length > 1 || Parts[0]._loops.Length > 1 || Parts[0]._loops[0].Any(c => !(c is Line)))
                throw new NotSupportedException("The geometry stand-in trims single regions with straight edges and no holes only.");
            var points = Parts[0]._loops[0].Select(c => c.StartPoint).ToList();
            var pieces = new[] { 1, -1 }.Select(side => Clip(points, plane, side)).Where(p => p.Count >= 3).Select(p => ByPerimeterPoints(p)).ToList();
            var selectSide = Math.Sign(Math.Round(plane.SignedDistance(selectPoint) / Tolerance));
            if (pieces.Count == 2 && selectSide != 0)
                pieces.RemoveAt(selectSide > 0 ? 0 : 1);
            return pieces.Cast<Geometry>().ToArray();
        }

        /// <summary>The polygon's part on one side of the plane (Sutherland-Hodgman against one plane).</summary>
        private static List<Point> Clip(List<Point> polygon, Plane plane, int side)
        {
            var result = new List<Point>();
            for (var i = 0; i < polygon.Count; i++)
            {
                Point a = polygon[i], b = polygon[(i + 1) % polygon.Count];
                double da = side * plane.SignedDistance(a), db = side * plane.SignedDistance(b);
                if (da >= -Tolerance)
                    result.Add(a);
                if ((da > Tolerance && db < -Tolerance) || (da < -Tolerance && db > Tolerance))
                    result.Add(a.Add(Vector.ByTwoPoints(a, b).Scale(da / (da - db))));
            }
            return result.Where((p, i) => !p.IsAlmostEqualTo(result[(i + 1) % result.Count])).ToList();
        }

        /// <summary>The segments of the cutting plane's line inside the region; the region itself when it lies in the plane.</summary>
        internal Geometry[] IntersectPlane(Plane plane)
        {
            var result = new List<Geometry>();
            foreach (var part in Parts)
            {
                if (part._plane.Normal.Cross(plane.Normal).Length < Tolerance)
                {
                    if (Math.Abs(plane.SignedDistance(part._plane.Origin)) < Tolerance)
                        result.Add(part);
                    continue;
                }
                var line = (Line)plane.Intersect(part._plane)[0];
                var crossings = part.PerimeterCurves().SelectMany(c => c.IntersectPlane(plane)).OfType<Point>().ToList();
                crossings = crossings.Where((p, i) => !crossings.Take(i).Any(q => q.IsAlmostEqualTo(p)))
                    .OrderBy(p => Vector.ByTwoPoints(line.StartPoint, p).Dot(line.Direction)).ToList();
                for (var i = 0; i + 1 < crossings.Count; i++)
                {
                    var middle = crossings[i].Add(Vector.ByTwoPoints(crossings[i], crossings[i + 1]).Scale(0.5));
                    if (part.Contains(middle))
                        result.Add(Line.ByStartPointEndPoint(crossings[i], crossings[i + 1]));
                }
            }
            return result.ToArray();
        }

        /// <summary>The plane through planar curves (Newell's normal of their sample points).</summary>
        internal static Plane PlaneOf(IEnumerable<Curve> curves)
        {
            var points = curves.SelectMany(c => c.Samples()).ToList();
            double nx = 0, ny = 0, nz = 0;
            for (var i = 0; i < points.Count; i++)
            {
                Point a = points[i], b = points[(i + 1) % points.Count];
                nx += (a.Y - b.Y) * (a.Z + b.Z);
                ny += (a.Z - b.Z) * (a.X + b.X);
                nz += (a.X - b.X) * (a.Y + b.Y);
            }
            var normal = Vector.ByCoordinates(nx, ny, nz);
            if (normal.Length < Tolerance)
                throw new ArgumentException("The curves bound no area.");
            return Plane.ByOriginNormal(points[0], normal);
        }

        internal override Geometry Transform(Func<Point, Point> point, Func<Vector, Vector> vector) => new Surface(_loops.Select(l => l.Select(c => (Curve)c.Transform(point, vector)).ToArray()).ToArray());

        internal override Point[] ExtentPoints() => PerimeterCurves().SelectMany(c => c.Samples()).ToArray();

        public override string ToString() => FormattableString.Invariant($"Surface(Area = {Area:0.000})");
    }
}

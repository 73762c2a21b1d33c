// Stand-in for the visual-programming host's geometry library: BoundingBox, axis-aligned.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.DesignScript.Geometry
{
    public class BoundingBox : IDisposable
    {
        private BoundingBox(Point min, Point max)
        {
            MinPoint = min;
            MaxPoint = max;
        }

        public Point MinPoint { get; }

        public Point MaxPoint { get; }

        public static BoundingBox ByCorners(Point min, Point max) => new BoundingBox(min, max);

        public static BoundingBox ByGeometry(Geometry geometry) => ByGeometry(new[] { geometry });

        public static BoundingBox ByGeometry(IEnumerable<Geometry> geometry)
        {
            var points = geometry.SelectMany(g => g.ExtentPoints()).ToList();
            return new BoundingBox(Point.ByCoordinates(points.Min(p => p.X), points.Min(p => p.Y), points.Min(p => p.Z)),
                Point.ByCoordinates(points.Max(p => p.X), points.Max(p => p.Y), points.Max(p => p.Z)));
        }

        public bool Contains(Point point) =>
            point.X >= MinPoint.X - Geometry.Tolerance && point.X <= MaxPoint.X + Geometry.Tolerance &&
            point.Y >= MinPoint.Y - Geometry.Tolerance && point.Y <= MaxPoint.Y + Geometry.Tolerance &&
            point.Z >= MinPoint.Z - Geometry.Tolerance && point.Z <= MaxPoint.Z + Geometry.Tolerance;

        public Cuboid ToCuboid() => new Cuboid(MinPoint, MaxPoint);

        public bool Intersects(BoundingBox other) =>
            MinPoint.X <= other.MaxPoint.X + Geometry.Tolerance && other.MinPoint.X <= MaxPoint.X + Geometry.Tolerance &&
            MinPoint.Y <= other.MaxPoint.Y + Geometry.Tolerance && other.MinPoint.Y <= MaxPoint.Y + Geometry.Tolerance &&
            MinPoint.Z <= other.MaxPoint.Z + Geometry.Tolerance && other.MinPoint.Z <= MaxPoint.Z + Geometry.Tolerance;

        /// <summary>
        /// Nothing is released here; the real box frees its geometry-kernel object when disposed.
        /// </summary>
        public void Dispose()
        {
        }

        public override string ToString() => $"BoundingBox(MinPoint = {MinPoint}, MaxPoint = {MaxPoint})";
    }
}

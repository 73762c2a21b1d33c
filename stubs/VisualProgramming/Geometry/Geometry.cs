// Stand-in for the visual-programming host's geometry library: Geometry, the base of points, curves, surfaces and solids.
using System;
using System.Linq;

namespace Autodesk.DesignScript.Geometry
{
    public abstract class Geometry : IDisposable
    {
        internal const double Tolerance = 1e-6;

        public BoundingBox BoundingBox => BoundingBox.ByGeometry(this);

        public virtual void Dispose()
        {
        }

        /// <summary>The shortest distance between the two: exact for points, lines, arcs and planar regions.</summary>
        public virtual double DistanceTo(Geometry other)
        {
            if (other is Point point)
                return ClosestPointTo(point).DistanceTo(point);
            if (this is Point self)
                return other.DistanceTo(self);
            throw new NotSupportedException($"The geometry stand-in measures distances to points only, not from {GetType().Name} to {other.GetType().Name}.");
        }

        public virtual Point ClosestPointTo(Point point) => throw new NotSupportedException($"{GetType().Name}.ClosestPointTo is not supported by the geometry stand-in.");

        public virtual Geometry[] Intersect(Geometry other) => other is Plane plane ? plane.Intersect(this) : throw new NotSupportedException($"{GetType().Name}.Intersect({other.GetType().Name}) is not supported by the geometry stand-in.");

        /// <summary>True when the two touch: by their distance where it is measured, else by their bounding boxes.</summary>
        public virtual bool DoesIntersect(Geometry other)
        {
            try { return DistanceTo(other) <= Tolerance; }
            catch (NotSupportedException) { return BoundingBox.Intersects(other.BoundingBox); }
        }

        /// <summary>True for geometry of the same kind whose bounding points coincide.</summary>
        public bool IsAlmostEqualTo(Geometry other)
        {
            if (other == null || other.GetType() != GetType()) return false;
            Point[] mine = ExtentPoints(), theirs = other.ExtentPoints();
            return mine.Length == theirs.Length && mine.Zip(theirs).All(p => p.First.DistanceTo(p.Second) <= Tolerance);
        }

        /// <summary>The geometry projected along the direction onto a plane (the only base the stand-in projects onto).</summary>
        public Geometry[] Project(Geometry baseGeometry, Vector projectionDirection)
        {
            if (!(baseGeometry is Plane plane))
                throw new NotSupportedException($"The geometry stand-in projects onto planes only, not onto {baseGeometry?.GetType().Name}.");
            var along = projectionDirection.Dot(plane.Normal);
            if (Math.Abs(along) < Tolerance) return new Geometry[0];
            return new[] { Transform(p => p.Add(projectionDirection.Scale(-plane.SignedDistance(p) / along)),
                                     v => v.Subtract(projectionDirection.Scale(v.Dot(plane.Normal) / along))) };
        }

        public Geometry Translate(double xTranslation, double yTranslation, double zTranslation) => Transform(p => Point.ByCoordinates(p.X + xTranslation, p.Y + yTranslation, p.Z + zTranslation), v => v);

        public Geometry Translate(Vector direction) => Translate(direction.X, direction.Y, direction.Z);

        /// <summary>The geometry with each point and direction mapped.</summary>
        internal abstract Geometry Transform(Func<Point, Point> point, Func<Vector, Vector> vector);

        /// <summary>Points that bound the geometry, for its bounding box.</summary>
        internal abstract Point[] ExtentPoints();
    }
}

// Stand-in for the visual-programming host's geometry library: Geometry, the base of points, curves, surfaces and solids.
using System;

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

        public Geometry Translate(double xTranslation, double yTranslation, double zTranslation) => Transform(p => Point.ByCoordinates(p.X + xTranslation, p.Y + yTranslation, p.Z + zTranslation), v => v);

        public Geometry Translate(Vector direction) => Translate(direction.X, direction.Y, direction.Z);

        /// <summary>The geometry with each point and direction mapped.</summary>
        internal abstract Geometry Transform(Func<Point, Point> point, Func<Vector, Vector> vector);

        /// <summary>Points that bound the geometry, for its bounding box.</summary>
        internal abstract Point[] ExtentPoints();
    }
}

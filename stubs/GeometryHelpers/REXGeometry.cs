// Replacement of the geometry helper library (REX.Common.Geometry): REXGeometry, points moved between global and local coordinates.
using System;
using System.Collections.Generic;
using System.Linq;

namespace REX.Common.Geometry
{
    public static class REXGeometry
    {
        /// <summary>The point given in the system's coordinates, in global coordinates: origin + x·X + y·Y + z·Z.</summary>
        public static REXxyz TransformSinglePt2Global(REXxyz point, TransformREXxyz transform) =>
            transform.Origin + point.x * transform.BasisX + point.y * transform.BasisY + point.z * transform.BasisZ;

        /// <summary>The global point in the system's coordinates: the solution of origin + x·X + y·Y + z·Z = point.</summary>
        public static REXxyz TransformSinglePt2Local(REXxyz point, TransformREXxyz transform)
        {
            REXxyz d = point - transform.Origin, a = transform.BasisX, b = transform.BasisY, c = transform.BasisZ;
            double det = a.Dot(b.Cross(c));
            if (Math.Abs(det) < 1e-12)
                throw new ArgumentException("The axes of the coordinate system are not independent.", nameof(transform));
            // Cramer's rule
            return new REXxyz(d.Dot(b.Cross(c)) / det, a.Dot(d.Cross(c)) / det, a.Dot(b.Cross(d)) / det);
        }

        public static IList<REXxyz> TransformManyPt2Local(IList<REXxyz> points, TransformREXxyz transform) =>
            points.Select(p => TransformSinglePt2Local(p, transform)).ToList();

        public static IList<REXxyz> TransformManyPt2Global(IList<REXxyz> points, TransformREXxyz transform) =>
            points.Select(p => TransformSinglePt2Global(p, transform)).ToList();
    }
}

/*
 * Stores a polyline as a flat list of xyz coordinates plus a closed flag. When no range is given,
 * a default parameter range is derived from the point count.
 */
using Autodesk.AECDM.TraversalAPI;
using System;
using System.Collections.Generic;

namespace Autodesk.AECDM.DataTypes.Geometry.Curve
{
    public sealed class Polyline : Curve
    {
        static private Paramrange DefaultParamRange(IList<double> points, bool closed)
        {
            if (points == null || points.Count % 3 != 0)
                throw new ArgumentException("Point must contain a non-zero number of values divisible by three", nameof(points));
            // With 4 points (12 values), a closed polyline spans 0 to 4, while an open one spans 0
            // to 3.
            if (closed)
                return Paramrange.Finite(0, points.Count / 3);

            return Paramrange.Finite(0, (points.Count / 3.0) - 1);
        }

        public Polyline(IList<double> points, bool closed) : this(DefaultParamRange(points, closed), points, closed)
        { }

        public Polyline(Paramrange paramrange, IList<double> points, bool closed) : base("autodesk.geometry.curve:polyline-2.0.0", paramrange)
        {
            this.AddProperty("points", new PrimitiveArray<double>(points));
            this.AddProperty("closed", new PrimitiveSingle<bool>(closed));
        }
    }
}

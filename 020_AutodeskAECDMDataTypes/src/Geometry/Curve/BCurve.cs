/*
 * Validates B-spline data, then stores degree, knots, flat xyz control point coordinates and
 * weights as properties after the inherited range.
 */
using Autodesk.AECDM.TraversalAPI;
using System;
using System.Collections.Generic;

namespace Autodesk.AECDM.DataTypes.Geometry.Curve
{
    public sealed class BCurve : Curve
    {
        public BCurve(Paramrange paramrange, uint degree, 
                      IList<double> knots, IList<double> controlPoints, IList<double> weights) 
            : base("autodesk.geometry.curve:bcurve-2.1.0", paramrange)
        {
            if (degree < 1)
                throw new ArgumentOutOfRangeException("degree", "The B-spline degree must be at least 1.");

            // Ensure the knot vector and control points match the degree.
            if (knots.Count < 2 * (degree + 1) || knots.Count != (controlPoints.Count / 3) + degree + 1)
                throw new ArgumentException("Invalid B-spline parameters: knots and control points do not match the degree.");

            // The knot check above uses Count / 3, which truncates, so a count like 13 is only
            // rejected here. Example: degree 3 with 12 coordinates gives 4 control points and
            // needs exactly 4 + 3 + 1 = 8 knots, which also meets the minimum of 2 * (3 + 1) = 8.
            if (controlPoints.Count % 3 != 0)
                throw new ArgumentException("Control points must be a multiple of 3 (x, y, z coordinates).");

            this.AddProperty("degree", new PrimitiveSingle<uint>(degree));
            this.AddProperty("knots", new PrimitiveArray<double>(knots));
            this.AddProperty("controlPoints", new PrimitiveArray<double>(controlPoints));

            // A null weights list is stored as an empty array, so the weights key is always
            // present; a non-null list needs one weight per control point.
            if (weights == null)
            {
                weights = new List<double>();
            }
            else if (weights.Count != (controlPoints.Count / 3))
            {
                throw new ArgumentException("Weights count must match the number of control points.");
            }

            this.AddProperty("weights", new PrimitiveArray<double>(weights));
        }
    }
}

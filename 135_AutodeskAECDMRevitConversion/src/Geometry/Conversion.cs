/*
 * Converts Revit geometry (points, transforms, lines, arcs, ellipses, polylines and splines) into
 * AECDM data types, as extension methods on Converting<T>, which carries the source object in From
 * and a Context whose LengthConverter scales lengths. The general Curve overload picks a target
 * type from the runtime type of the curve and hands off to the specific overload, and those
 * overloads take their parameter range back from the Curve overload through As<Curve>(). Hermite
 * splines become NurbSpline through Revit before the NurbSpline overload builds a BCurve. Any
 * other bounded curve is first tessellated into a Hermite spline and then follows the same path.
 */
using Autodesk.AECDM.DataTypes.Geometry;
using Autodesk.AECDM.DataTypes.Geometry.Curve;
using Autodesk.AECDM.DataTypes.Math;
using Autodesk.AECDM.RevitConversion.Math;
using Autodesk.Revit.DB;

namespace Autodesk.AECDM.RevitConversion.Geometry;

/// <summary>
/// Geometry conversion utilities
/// </summary>
internal static class Conversion
{
    #region Point3 Classes
    /// <summary>
    /// Each coordinate goes through the context's LengthConverter, so the point's units follow the
    /// converter.
    /// </summary>
    public static void To(this Converting<Autodesk.Revit.DB.Point> converting, out Autodesk.AECDM.DataTypes.Geometry.Point result)
    {
        var from        = converting.From;
        var convert     = converting.Context.LengthConverter;
        result          = new Autodesk.AECDM.DataTypes.Geometry.Point(convert.Convert(from.Coord.X), convert.Convert(from.Coord.Y), convert.Convert(from.Coord.Z));
    }
    #endregion

    #region Transform Classes
    /// <summary>
    /// Convert to an affine transformation
    /// </summary>
    /// <param name="converting"></param>
    /// <param name="result"></param>
    public static void To(this Converting<Autodesk.Revit.DB.Transform> converting, out AffineTransform result)
    {
        // The matrix is built by the Math.Conversion overload for transforms, and AffineTransform
        // only wraps it.
        Math.Conversion.To(converting, out Matrix44d matrix);
        result = new AffineTransform(matrix);
    }

    /// <summary>
    /// Convert to an abstract transform geometry
    /// </summary>
    public static void To(this Converting<Autodesk.Revit.DB.Transform> converting, out Autodesk.AECDM.DataTypes.Geometry.Transform result)
    {
        // An identity transform becomes IdentityTransform and no matrix is built; any other
        // transform goes through the AffineTransform overload above.
        if (converting.From.IsIdentity)
            result = new IdentityTransform();
        else
        {
            converting.To(out AffineTransform transform);
            result = transform;
        }
    }
    #endregion

    #region Curve Classes
    public static void To(this Converting<Autodesk.Revit.DB.Curve> converting, out Paramrange result)
    {
        var from        = converting.From;
        // Only Line parameters are scaled, by the converter's value for 1, so they change with
        // length units; other curves such as arcs keep their raw parameters. Example: if
        // Convert(1) returns 0.3048, a line bounded 0..10 gets the range 0..3.048.
        double factor   = from is Autodesk.Revit.DB.Line ? converting.Context.LengthConverter.Convert(1d) : 1d;

        // An unbound curve has no end parameters, so it gets an infinite range.
        if (from.IsBound)
            result = Autodesk.AECDM.DataTypes.Geometry.Paramrange.Finite(factor * from.GetEndParameter(0), factor * from.GetEndParameter(1));
        else
            result = Autodesk.AECDM.DataTypes.Geometry.Paramrange.Infinite();
    }

    /// <summary>
    /// The checks run in order, and the final else sends every curve type not listed to the
    /// tessellating BCurve fallback.
    /// </summary>
    public static void To(this Converting<Autodesk.Revit.DB.Curve> converting, out Autodesk.AECDM.DataTypes.Geometry.Curve.Curve result)
    {
        var from        = converting.From;
        var context     = converting.Context;

        // Dispatch
        if (from is Autodesk.Revit.DB.Line)
        {
            context.Convert<Autodesk.Revit.DB.Line>((Autodesk.Revit.DB.Line)from).To(out Autodesk.AECDM.DataTypes.Geometry.Curve.Line line);
            result = line;
        }
        else if (from is Autodesk.Revit.DB.Arc)
        {
            context.Convert<Autodesk.Revit.DB.Arc>((Autodesk.Revit.DB.Arc)from).To(out Autodesk.AECDM.DataTypes.Geometry.Curve.Circle circle);
            result = circle;
        }
        else if (from is Autodesk.Revit.DB.Ellipse)
        {
            context.Convert<Autodesk.Revit.DB.Ellipse>((Autodesk.Revit.DB.Ellipse)from).To(out Autodesk.AECDM.DataTypes.Geometry.Curve.Ellipse ellipse);
            result = ellipse;
        }
        else if (from is Autodesk.Revit.DB.NurbSpline)
        {
            context.Convert<Autodesk.Revit.DB.NurbSpline>((Autodesk.Revit.DB.NurbSpline)from).To(out Autodesk.AECDM.DataTypes.Geometry.Curve.BCurve bcurve);
            result = bcurve;
        }
        else if (from is Autodesk.Revit.DB.HermiteSpline)
        {
            context.Convert<Autodesk.Revit.DB.HermiteSpline>((Autodesk.Revit.DB.HermiteSpline)from).To(out Autodesk.AECDM.DataTypes.Geometry.Curve.BCurve bcurve);
            result = bcurve;
        }
        else // Everything else
        {
            converting.To(out Autodesk.AECDM.DataTypes.Geometry.Curve.BCurve bcurve);
            result = bcurve;
        }
    }

    public static void To(this Converting<Autodesk.Revit.DB.Line> converting, out Autodesk.AECDM.DataTypes.Geometry.Curve.Line result)
    {
        // The range comes from the Curve overload, so a line's parameters are scaled by the length
        // factor.
        converting.As<Autodesk.Revit.DB.Curve>().To(out Autodesk.AECDM.DataTypes.Geometry.Paramrange paramrange);
        var context      = converting.Context;        
        context.Convert(converting.From.Origin).To(out Point3d origin);
        context.Convert(converting.From.Direction).To(out Vector3d direction);

        result = new Autodesk.AECDM.DataTypes.Geometry.Curve.Line(paramrange, origin, direction);
    }

    public static void To(this Converting<PolyLine> converting, out Polyline result)
    {
        var context      = converting.Context;
        var poline      = converting.From;

        // How many unique points from Revit? Value is N + 1 for closed, N for open or 0
        var points      = poline.GetCoordinates();
        // A null result or fewer than two coordinates throws before any conversion.
        if (points is null || points.Count < 2)
            throw new ArgumentException("Invalid polyline: must contain at least two points.");

        // Polylines remove duplicate endpoint if closed
        bool closed     = points.Count > 2 && points[0].IsAlmostEqualTo(points[points.Count - 1]); // Count>2 for solid triangles
        if (closed)
            points.RemoveAt(points.Count - 1);
             
        IUnitConverter convert  = context.LengthConverter;
        // Canonical for flattened buffers is "XYZ Interleaved (Vertex Array)" formatting
        double[] values  = points.SelectMany(x => new double[] { convert.Convert(x.X), convert.Convert(x.Y), convert.Convert(x.Z) }).ToArray();
        result          = new Autodesk.AECDM.DataTypes.Geometry.Curve.Polyline(values, closed);
    }

    public static void To(this Converting<NurbSpline> converting, out BCurve result)
    {
        var nurbSpline = converting.From;
        // A degree below 1 throws before the cast to uint.
        if (nurbSpline.Degree < 1)
            throw new ArgumentOutOfRangeException("Degree", "The nurb spline degree must be at least 1.");
        uint degree     = (uint)nurbSpline.Degree;
        var knots       = nurbSpline.Knots?.OfType<double>().ToList(); // N + Degree + 1
        var convert     = converting.Context.LengthConverter;
        // Control points are flattened and scaled the same way as polyline coordinates.
        var values      = nurbSpline.CtrlPoints?.SelectMany(x => new double[] { convert.Convert(x.X), convert.Convert(x.Y), convert.Convert(x.Z) }).ToList(); // N*3
        // The knots or the control points can come back null, and either one throws.
        if (knots is null || values is null)
            throw new ArgumentException("Invalid nurb spline parameters");

        IList<double>? weights  = null;
        // A non-rational spline passes null weights to BCurve.
        if (nurbSpline.isRational)
            weights = nurbSpline.Weights?.OfType<double>().ToList(); // N, do not scale

        // NurbSpline is not a Line, so its parameters pass through unscaled.
        converting.As<Autodesk.Revit.DB.Curve>().To(out Paramrange paramrange);
        result          = new BCurve(paramrange, degree, knots, values, weights);
    }

    public static void To(this Converting<HermiteSpline> converting, out BCurve result)
    {
        var hermiteSpline   = converting.From;
        // A periodic spline is rejected before Revit tries to turn it into a NurbSpline.
        if (hermiteSpline.IsPeriodic)
            throw new ArgumentException("IsPeriodic", "The hermite spline has to be non-periodic.");
        var context         = converting.Context;
        NurbSpline? nurb    = Autodesk.Revit.DB.NurbSpline.Create(hermiteSpline);
        if (nurb is null)
            throw new ArgumentException("hermitespline", "Conversion of hermite spline to nurb spline failed.");
        // The NurbSpline overload does the rest, using the same context for unit conversion.
        context.Convert(nurb).To(out result); // Pass the AECDMContext along
    }

    /// <summary>
    /// A generic fallback conversion that tessellates the curve
    /// </summary>
    public static void To(this Converting<Autodesk.Revit.DB.Curve> converting, out BCurve result)
    {
        var curveSrc         = converting.From;
        // Tessellation and end derivatives need end points, so an unbound curve throws.
        if (!curveSrc.IsBound)
            throw new ArgumentException("curve", "The curve must be bounded.");
        var points          = curveSrc.Tessellate();
        if (points.Count < 2)
            throw new ArgumentException("Invalid curve: must contain at least two points.");

        var tangents        = new HermiteSplineTangents();
        // With normalized parameters, 0 and 1 are the curve's two ends; BasisX is the first
        // derivative there, normalized to a unit tangent.
        tangents.StartTangent   = curveSrc.ComputeDerivatives(0, true).BasisX.Normalize();
        tangents.EndTangent     = curveSrc.ComputeDerivatives(1, true).BasisX.Normalize();
        // The spline runs through the tessellated points as a non-periodic curve, with the
        // original end tangents. The result is an approximation that follows the tessellation.
        HermiteSpline? hermite  = Autodesk.Revit.DB.HermiteSpline.Create(points, false, tangents);
        if (hermite is null)
            throw new ArgumentException("curve", "Conversion of curve to hermite spline failed.");
        Autodesk.Revit.DB.NurbSpline? nurb = Autodesk.Revit.DB.NurbSpline.Create(hermite);
        if (nurb is null)
            throw new ArgumentException("hermitespline", "Conversion of hermite spline to nurb spline failed.");

        // The approach assumes the curve itself can tessellate.
        converting.Context.Convert(nurb).To(out result);
    }

    public static void To(this Converting<Autodesk.Revit.DB.Arc> converting, out Circle result)
    {
        // Arc parameters are not scaled, because the arc is not a Line.
        converting.As<Autodesk.Revit.DB.Curve>().To(out Paramrange paramrange);
        var context     = converting.Context;
        var arc         = converting.From;
        context.Convert(arc.Center).To(out Point3d position);
        context.Convert(arc.Normal).To(out Vector3d normal);
        // The radius is carried in the length of the x-axis vector, which is converted as a
        // measurable vector so the length is scaled. The normal is converted as a plain direction.
        context.Convert(arc.Radius * arc.XDirection).To(out MeasurableVector3d xAxisM);
        result          = new Circle(paramrange, position, normal, xAxisM);
    }

    public static void To(this Converting<Autodesk.Revit.DB.Ellipse> converting, out Autodesk.AECDM.DataTypes.Geometry.Curve.Ellipse result)
    {
        var ellipse         = converting.From;
        var context         = converting.Context;
        context.Convert(ellipse.Center).To(out Point3d position);
        context.Convert(ellipse.Normal).To(out Vector3d normal);
        Autodesk.AECDM.DataTypes.Geometry.Paramrange paramrange;
        MeasurableVector3d xAxisM;
        // Absolute radii are used only to choose the major axis and to form the ratio; the axis
        // vectors below keep Revit's signed radius.
        double radiusX      = System.Math.Abs(ellipse.RadiusX);
        double radiusY      = System.Math.Abs(ellipse.RadiusY);
        
        // When X is the major axis, the range is used as is and the minor-to-major ratio
        // radiusY/radiusX is below 1. Equal radii take the else branch and give a ratio of 1.
        if (radiusX > radiusY)
        {
            converting.As<Autodesk.Revit.DB.Curve>().To(out paramrange);
            context.Convert(ellipse.RadiusX * ellipse.XDirection).To(out xAxisM);
            result          = new Autodesk.AECDM.DataTypes.Geometry.Curve.Ellipse(paramrange, position, normal, xAxisM, radiusY / radiusX);
        }
        else
        {
            // A -Pi/2 offset for rotating an arc into the ellipse orientation defined by Revit
            if (!ellipse.IsBound)
                paramrange  = Autodesk.AECDM.DataTypes.Geometry.Paramrange.Infinite();
            else
            {
                double add  = -System.Math.PI / 2; 
                // The shift is wrapped by 2π when the start would not stay positive. Example:
                // bounds 0..π give add 3π/2 and the range 3π/2..5π/2; bounds π..2π give π/2..3π/2.
                if (ellipse.GetEndParameter(0) + add <= 0) add += 2 * System.Math.PI;
                paramrange  = Autodesk.AECDM.DataTypes.Geometry.Paramrange.Finite(ellipse.GetEndParameter(0) + add, ellipse.GetEndParameter(1) + add);
            }
           
            // Here Y is the major axis, so the Y direction scaled by RadiusY becomes the reference
            // axis.
            context.Convert(ellipse.RadiusY * ellipse.YDirection).To(out xAxisM);
            // In this branch radiusX is at most radiusY, so when both are zero the floor avoids
            // dividing by zero and the ratio comes out as 0.
            radiusY         = System.Math.Max(radiusY, 1e-9); // A noted Ellipse case
            result          = new Autodesk.AECDM.DataTypes.Geometry.Curve.Ellipse(paramrange, position, normal, xAxisM, radiusX / radiusY);
        }
    }
    #endregion
}

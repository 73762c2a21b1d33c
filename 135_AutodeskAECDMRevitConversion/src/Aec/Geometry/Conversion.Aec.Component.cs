/*
 * Extension methods turn a Revit element's location into data-model values. One gives an origin
 * point, taken from a location point or from the start of a location curve. The other builds an
 * axis representation from the location curve. Both pass Revit geometry through the context's
 * Convert(...).To(...) pattern.
 */
using Autodesk.AECDM.DataTypes.Aec;
using Autodesk.AECDM.DataTypes.Geometry.Curve;
using Autodesk.AECDM.RevitConversion.Geometry;
using Autodesk.AECDM.RevitConversion.Math;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using static Autodesk.AECDM.DataTypes.Aec.Component;
using ArgumentException = System.ArgumentException;

namespace Autodesk.AECDM.RevitConversion.Aec.Geometry
{
    public static partial class Conversion
    {
        public static void To(this Converting<Element> converting, out OriginPoint result)
        {
            var element = converting.From;

            // Stays null when the element has neither location kind or its curve is null, so
            // conversion falls back to XYZ.Zero below.
            XYZ? elementPoint = null;

            if (element.Location is LocationPoint locationPoint)
            {
                elementPoint = locationPoint.Point;
            }
            else if (element.Location is LocationCurve locationCurve)
            {
                // End point 0 is the curve start; a line from (1,2,0) to (5,2,0) gives an origin
                // of (1,2,0).
                elementPoint = locationCurve.Curve?.GetEndPoint(0);
            }

            converting.Context.Convert(elementPoint ?? XYZ.Zero).To(out Autodesk.AECDM.DataTypes.Math.Point3d origin);

            result = new OriginPoint(origin);
        }

        public static void To(this Converting<Element> converting, out AxisRepresentationComponent? result)
        {
            var element = converting.From;

            // A missing or null location curve throws, while a failed curve conversion inside the
            // try below yields null instead.
            if (element.Location is not LocationCurve locationCurve) throw new ArgumentException($"Element {element.Id.Value}: Does not have a {nameof(LocationCurve)}.");
            var curve = locationCurve.Curve ?? throw new ArgumentException($"Element {element.Id.Value}: {nameof(LocationCurve)} is not valid.");

            var context = converting.Context;

            // Revit application errors and argument errors from converting the curve become a null
            // result, so callers must handle a null axis.
            try
            {
                context.Convert<Autodesk.Revit.DB.Curve>(curve).To(out Autodesk.AECDM.DataTypes.Geometry.Curve.Curve axis);

                result = Representation.Axis(axis);
            }
            catch (Autodesk.Revit.Exceptions.ApplicationException)
            {
                result = null;
            }
            catch (ArgumentException)
            {
                result = null;
            }
        }
    }
}

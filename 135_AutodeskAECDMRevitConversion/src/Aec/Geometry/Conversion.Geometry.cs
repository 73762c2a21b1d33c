/*
 * Maps a Revit geometry object to the matching data-model geometry. It tests for a curve, then a
 * point, then a polyline, and converts the first match through the context. Any other type leaves
 * the result null. A conversion that throws a Revit application exception or an argument exception
 * also leaves it null, and the exception does not propagate.
 */
using Autodesk.AECDM.RevitConversion.Geometry;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using DtGeometry = Autodesk.AECDM.DataTypes.Geometry.Geometry;
using DtCurveCurve = Autodesk.AECDM.DataTypes.Geometry.Curve.Curve;
using DtCurvePolyline = Autodesk.AECDM.DataTypes.Geometry.Curve.Polyline;
using DtGeometryPoint = Autodesk.AECDM.DataTypes.Geometry.Point;
using ArgumentException = System.ArgumentException;

namespace Autodesk.AECDM.RevitConversion.Aec.Geometry
{
    public static partial class Conversion
    {
        public static void To(this Converting<Autodesk.Revit.DB.GeometryObject> converting, out DtGeometry result)
        {
            #region Init Locals
            var geometryIn = converting.From;

            var context = converting.Context;

            // Null is what callers receive for unmatched types and for swallowed failures, so they
            // need a null check.
            result = null;
            #endregion Init Locals

            #region Logic Body
            try
            {
                // Subclasses of Revit Curve, such as lines and arcs, take this branch.
                if (geometryIn is Autodesk.Revit.DB.Curve geomCurveRevit)
                {
                    {
                        context.Convert<Autodesk.Revit.DB.Curve>(geomCurveRevit).To(out DtCurveCurve curveOut);
                        result = curveOut;
                        // Returning here skips the remaining type tests once a result is set.
                        return;
                    }
                }

                if (geometryIn is Autodesk.Revit.DB.Point geomPointRevit)
                {
                    {
                        context.Convert<Autodesk.Revit.DB.Point>(geomPointRevit).To(out DtGeometryPoint pointOut);
                        result = pointOut;
                        return;
                    }
                }

                if (geometryIn is PolyLine geomPolyLineRevit)
                {
                    {
                        context.Convert<PolyLine>(geomPolyLineRevit).To(out DtCurvePolyline polylineOut);
                        result = polylineOut;
                        return;
                    }
                }
            }
            catch (Autodesk.Revit.Exceptions.ApplicationException)
            {

            }
            catch (ArgumentException)
            {

            }
            #endregion Logic Body
        }
    }
}

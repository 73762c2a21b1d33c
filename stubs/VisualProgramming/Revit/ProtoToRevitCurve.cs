// Stand-in for the visual-programming host's CAD-host geometry conversion: ProtoToRevitCurve, graph lines and arcs to host curves.
using System;
using Autodesk.Revit.DB;

namespace Revit.GeometryConversion
{
    public static class ProtoToRevitCurve
    {
        public static Curve ToRevitType(this Autodesk.DesignScript.Geometry.Curve crv, bool performHostUnitConversion = true)
        {
            switch (crv)
            {
                case Autodesk.DesignScript.Geometry.Line line:
                    return Line.CreateBound(line.StartPoint.ToXyz(performHostUnitConversion), line.EndPoint.ToXyz(performHostUnitConversion));
                case Autodesk.DesignScript.Geometry.Arc arc:
                    return Arc.Create(arc.StartPoint.ToXyz(performHostUnitConversion), arc.EndPoint.ToXyz(performHostUnitConversion), arc.PointAtParameter(0.5).ToXyz(performHostUnitConversion));
                // This stub throws for every other curve; Dynamo for Revit also converts NURBS
                // curves, circles and ellipses.
                default:
                    throw new NotSupportedException($"The conversion stand-in converts lines and arcs only, not {crv?.GetType().Name}.");
            }
        }
    }
}

// Stand-in for the visual-programming host's CAD-host geometry conversion: RevitToProtoCurve, host lines and arcs to graph curves.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Revit.GeometryConversion
{
    public static class RevitToProtoCurve
    {
        public static Autodesk.DesignScript.Geometry.Curve ToProtoType(this Curve revitCurve, bool performHostUnitConversion = true)
        {
            if (revitCurve == null)
                return null;
            switch (revitCurve)
            {
                case Line line:
                    return Autodesk.DesignScript.Geometry.Line.ByStartPointEndPoint(line.GetEndPoint(0).ToPoint(performHostUnitConversion), line.GetEndPoint(1).ToPoint(performHostUnitConversion));
                case Arc arc when arc.IsBound:
                    return Autodesk.DesignScript.Geometry.Arc.ByThreePoints(arc.GetEndPoint(0).ToPoint(performHostUnitConversion),
                        arc.Evaluate(0.5, true).ToPoint(performHostUnitConversion), arc.GetEndPoint(1).ToPoint(performHostUnitConversion));
                case Arc circle:
                    var factor = performHostUnitConversion ? GeometryPrimitiveConverter.MetresPerFoot : 1;
                    return Autodesk.DesignScript.Geometry.Circle.ByCenterPointRadiusNormal(circle.Center.ToPoint(performHostUnitConversion), circle.Radius * factor, circle.Normal.ToVector());
                // This stub turns splines, ellipses and any other curve into a polyline through
                // tessellated points, an approximation, whereas Dynamo for Revit converts them to
                // exact NURBS curves and ellipses.
                default:
                    // Other curves as the polyline through their tessellation.
                    return Autodesk.DesignScript.Geometry.PolyCurve.ByPoints(revitCurve.Tessellate().Select(p => p.ToPoint(performHostUnitConversion)));
            }
        }

        /// <summary>A chain of host curves as one polycurve.</summary>
        public static Autodesk.DesignScript.Geometry.PolyCurve ToProtoType(this IEnumerable<Curve> revitCurves, bool performHostUnitConversion = true)
        {
            return Autodesk.DesignScript.Geometry.PolyCurve.ByJoinedCurves(revitCurves.Select(c => c.ToProtoType(performHostUnitConversion)));
        }
    }
}

/*
 * Wraps a Revit curve loop and patches a Dynamo surface from its curves. The curves are converted
 * and then joined into one polycurve before the patch is made.
 */
using System;
using System.Collections.Generic;
using Autodesk.DesignScript.Geometry;
using Autodesk.Revit.DB;
using DynamoCoreExtensionsTeltaLia;
using Revit.GeometryConversion;
using RevitExtensionsTeltaLia;
using Curve = Autodesk.DesignScript.Geometry.Curve;
using Surface = Autodesk.DesignScript.Geometry.Surface;

namespace DynamoRevitExtensionsTeltaLia.RvtElementsSuppsDynRvt.DB {
    public class CurveLoopRvtSuppsDynRvt : BaseSuppsDynCore<CurveLoop> {
        public CurveLoopRvtSuppsDynRvt(CurveLoop curveLoop) : base(curveLoop) {
        }

        public Surface GetSurface(bool performHostUnitConversion = true) {
            List<Curve> edges = new List<Curve>();
            // Null curves are skipped, so the loop joins only the curves that are present.
            foreach (Autodesk.Revit.DB.Curve item in Item) {
                if (item != null) {
                    edges.Add(RevitToProtoCurve.ToProtoType(item, performHostUnitConversion));
                }
            }

            try {
                double revitJoinTolerance = Converter.RevitJoinTolerance;
                // The join tolerance is converted together with the curves so that both use the
                // same units.
                revitJoinTolerance = performHostUnitConversion ? Converter.FromRevit(revitJoinTolerance) : revitJoinTolerance;

                return Surface.ByPatch(PolyCurve.ByJoinedCurves(edges, revitJoinTolerance, false, 0d));
            } catch (Exception) {
                return null;
            }
        }
    }
}

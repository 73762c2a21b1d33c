using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Revit.GeometryConversion;
using RevitServices.Transactions;

namespace AnalyticalAutomation.RevitElements
{
    public static partial class Element
    {
        /// <summary>A beam runs along a curve an analytical member can carry and is not vertical.</summary>
        internal static bool HasGeometryValidForStructuralFraming(this Autodesk.DesignScript.Geometry.Curve curve)
        {
            return curve != null && !curve.IsClosed && AnalyticalMember.IsValidCurve(curve.ToRevitType())
                && !(curve is Autodesk.DesignScript.Geometry.Line line && line.Direction.Normalized().Z * line.Direction.Normalized().Z > 1 - 1e-9);
        }

        /// <summary>A column runs along a straight line an analytical member can carry.</summary>
        internal static bool HasGeometryValidForColumn(this Autodesk.DesignScript.Geometry.Curve curve)
        {
            return curve is Autodesk.DesignScript.Geometry.Line && AnalyticalMember.IsValidCurve(curve.ToRevitType());
        }

        /// <summary>A wall stands on a vertical planar surface with a horizontal bottom edge and no ellipse arcs.</summary>
        internal static bool HasGeometryProperForWall(this Autodesk.DesignScript.Geometry.Surface surface)
        {
            if (surface == null || System.Math.Abs(surface.NormalAtParameter(0.5, 0.5).Z) > 1e-6) return false;
            var curves = surface.PerimeterCurves();
            double minZ = curves.Min(c => System.Math.Min(c.StartPoint.Z, c.EndPoint.Z));
            return curves.All(c => !(c is Autodesk.DesignScript.Geometry.EllipseArc))
                && curves.Any(c => System.Math.Abs(c.StartPoint.Z - minZ) < 1e-6 && System.Math.Abs(c.EndPoint.Z - minZ) < 1e-6);
        }

        /// <summary>A floor lies on a planar surface that is not vertical and has no ellipse arcs.</summary>
        internal static bool HasGeometryProperForFloor(this Autodesk.DesignScript.Geometry.Surface surface)
        {
            return surface != null && System.Math.Abs(surface.NormalAtParameter(0.5, 0.5).Z) > 1e-6
                && surface.PerimeterCurves().All(c => !(c is Autodesk.DesignScript.Geometry.EllipseArc));
        }

        internal static bool SetElemDynParameterById(this Revit.Elements.Element element, BuiltInParameter parameterId, int value) =>
            SetElemDynParameter(element, parameterId, false, p => p.Set(value));

        internal static bool SetElemDynParameterById(this Revit.Elements.Element element, BuiltInParameter parameterId, double value) =>
            SetElemDynParameter(element, parameterId, false, p => p.Set(value));

        /// <summary>Sets the element's parameter; with onTypeWhenMissing, its type's when the element has none.</summary>
        internal static bool SetElemDynParameterById(this Revit.Elements.Element element, BuiltInParameter parameterId, ElementId value, bool onTypeWhenMissing = false) =>
            SetElemDynParameter(element, parameterId, onTypeWhenMissing, p => p.Set(value));

        private static bool SetElemDynParameter(Revit.Elements.Element element, BuiltInParameter parameterId, bool onTypeWhenMissing, System.Func<Parameter, bool> set)
        {
            var internalElement = element?.InternalElement;
            var parameter = internalElement?.get_Parameter(parameterId);
            if (parameter == null && onTypeWhenMissing)
                parameter = internalElement.Document?.GetElement(internalElement.GetTypeId())?.get_Parameter(parameterId);
            if (parameter == null || parameter.IsReadOnly) return false;
            TransactionManager.Instance.EnsureInTransaction(RevitShared.Document);
            var result = set(parameter);
            TransactionManager.Instance.TransactionTaskDone();
            return result;
        }
    }
}

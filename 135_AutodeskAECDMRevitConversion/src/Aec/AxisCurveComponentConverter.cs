/*
 * Decides whether a Revit element can get an axis representation component, and builds that
 * component. Any element whose Location is a LocationCurve with a non-null curve is accepted.
 * Conversion wraps the element through the context and hands it to Geometry.Conversion.To, which
 * fills an AxisRepresentationComponent. The constructor sets the context's length converter to
 * meters.
 */
using Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions;
using Autodesk.AECDM.DataTypes;
using Autodesk.AECDM.DataTypes.Aec;
using Autodesk.AECDM.DataTypes.Aec.Geometry;
using Autodesk.AECDM.DataTypes.Geometry;
using Autodesk.AECDM.DataTypes.Revit.Parameter;
using static Autodesk.AECDM.DataTypes.Unit.Length;
using Autodesk.AECDM.RevitConversion.Aec.Geometry;
using Autodesk.AECDM.RevitConversion.Utilities;
using Autodesk.AECDM.TraversalAPI.Abstractions;
using Autodesk.Revit.DB;
using System;
using IConverter = Autodesk.AECDM.RevitConversion.Interface.Converter;

namespace Autodesk.AECDM.RevitConversion.Aec;

internal class AxisCurveComponentConverter : IConverter
{
    static public string TypeId { get; } = "autodesk.aec:component.representation.axis-1.0.0";

    public AxisCurveComponentConverter(AECDM.RevitConversion.AECDMContext context) : base(TypeId, context)
    {
        // Lengths produced through this converter's context are in meters. The unit is set once,
        // when the converter is constructed, before any conversion call.
        Context.SetLengthConverter(new UnitConverter(AECDM.DataTypes.Unit.Length.Unit.Meters));
    }

    internal override bool CanConvertImpl(Autodesk.Revit.DB.Element element)
    {
        // A missing LocationCurve, or one without a curve, is the only case that rejects the
        // element.
        var locCurve = GetLocationCurve(element);

        if (locCurve == null)
            return false;

        if (null == locCurve.Curve)
            return false;

        var curve = locCurve.Curve;

        if (null == curve)
            return false;

        // The curve-type checks below do not change the result. They only decide whether the debug
        // message about B-Curve conversion is logged, so a curve of any other type is still
        // accepted.
        if (curve is Autodesk.Revit.DB.Line)
            return true;

        if (curve is Autodesk.Revit.DB.Arc)
            return true;

        if (curve is Autodesk.Revit.DB.Ellipse)
            return true;

        if (curve is Autodesk.Revit.DB.NurbSpline)
            return true;

        if (curve is Autodesk.Revit.DB.HermiteSpline)
            return true;

        Context.LogDebug($"Element {Utility.DescribeElement(element)} has a LocationCurve with an curve type that is not natively supported: {curve.GetType().Name}. It will be converted to a B-Curve.");
        return true;
    }

    static Autodesk.Revit.DB.LocationCurve GetLocationCurve(Autodesk.Revit.DB.Element element)
    {
        return element.Location as Autodesk.Revit.DB.LocationCurve;
    }

    internal override ComplexSingleBase ConvertImpl(Autodesk.Revit.DB.Element element)
    {
        var revitElement = Context.Convert<Autodesk.Revit.DB.Element>(element);
        Geometry.Conversion.To(revitElement, out AxisRepresentationComponent axisComponent);
        return axisComponent;
    }
}

/*
 * Produces an origin point component for elements that have a usable location. CanConvertImpl
 * rejects element types and requires either a LocationPoint or a bound LocationCurve. ConvertImpl
 * then wraps the element through the context and lets Geometry.Conversion.To fill the OriginPoint,
 * with lengths in meters as set by the constructor.
 */
using Autodesk.AECDM.TraversalAPI.Abstractions;
using Autodesk.Revit.DB;
using System;
using IConverter = Autodesk.AECDM.RevitConversion.Interface.Converter;
using Autodesk.AECDM.RevitConversion.Utilities;
using Autodesk.AECDM.RevitConversion.Aec.Geometry;
using Autodesk.AECDM.DataTypes.Aec;
using static Autodesk.AECDM.DataTypes.Unit.Length;

namespace Autodesk.AECDM.RevitConversion.Aec;

internal class OriginPointComponentConverter : IConverter
{
    public static string TypeId { get; } = "autodesk.aec:originPoint-1.0.0";

    public OriginPointComponentConverter(AECDM.RevitConversion.AECDMContext context) : base(TypeId, context)
    {
        Context.SetLengthConverter(new UnitConverter(AECDM.DataTypes.Unit.Length.Unit.Meters));
    }

    internal override bool CanConvertImpl(Autodesk.Revit.DB.Element element)
    {
        if (element is ElementType)
            return false; // not designed to read from ElementType instances.

        // The point found here is used only for this check; ConvertImpl does not reuse it.
        return GetOriginPoint(element) is not null;
    }

    internal override ComplexSingleBase ConvertImpl(Autodesk.Revit.DB.Element element)
    {
        var revitElement = Context.Convert<Autodesk.Revit.DB.Element>(element);
        Geometry.Conversion.To(revitElement, out OriginPoint aecdmComponent);
        return aecdmComponent;
    }

    /// <summary>
    /// A LocationPoint yields its point. A LocationCurve yields its start point, GetEndPoint(0),
    /// only when the curve exists and is bound, so GetEndPoint is never called on a missing or
    /// unbound curve. Every other case returns null, which makes CanConvertImpl return false.
    /// </summary>
    private static XYZ GetOriginPoint(Autodesk.Revit.DB.Element element)
    {
        if (element.Location is LocationPoint locationPoint)
            return locationPoint.Point;
        else if (element.Location is LocationCurve locationCurve)
        {
            if (locationCurve.Curve?.IsBound == true)
                return locationCurve.Curve.GetEndPoint(0);
        }

        return null;
    }
}

/*
 * Turns a Revit base point into an AECDM control-point component. Only shared base points (the
 * survey point) are accepted. The mapping itself is done by the BasePoint overload of the
 * geospatial Conversion.To, which the element-typed overload reaches.
 */
using Autodesk.AECDM.RevitConversion.Aec.Geospatial;
using Autodesk.AECDM.RevitConversion.Interface;
using Autodesk.AECDM.RevitConversion.Utilities;
using Autodesk.AECDM.DataTypes.Aec.Geospatial;
using static Autodesk.AECDM.DataTypes.Unit.Length;
using Autodesk.AECDM.TraversalAPI.Abstractions;
using Autodesk.Revit.DB;
using System;

namespace Autodesk.AECDM.RevitConversion.Aec.Geospatial
{
    internal class ControlPointComponentConverter : Converter
    {
        public static string TypeId { get; } =
            "autodesk.aec.geospatial:component.controlPoint-2.0.0";

        public ControlPointComponentConverter(
            AECDMContext context)
            : base(
                TypeId,
                context)
        {
            // Installs a metre-based UnitConverter as the context's length converter when the
            // converter is built, before any ConvertImpl call on it.
            context.SetLengthConverter(
                new UnitConverter(Unit.Meters));
        }

        internal override bool CanConvertImpl(
            Autodesk.Revit.DB.Element element)
        {
            if (element is not BasePoint basePoint)
            {
                return false;
            }

            // IsShared is true only for the survey point, and the BasePoint conversion throws for
            // any other base point, so this check keeps the two in step.
            return basePoint.IsShared;
        }

        internal override ComplexSingleBase ConvertImpl(
            Autodesk.Revit.DB.Element element)
        {
            Conversion.To(
                Context.Convert(element),
                out ControlPointComponent result);

            return result;
        }
    }
}

/*
 * Converts a Revit geometry instance into a data-model piece. The piece references its symbol
 * geometry through an identifier the context issues, and carries the context's length unit and the
 * converted instance transform. The piece method gets that reference by calling the reference
 * method on the same converting object.
 */
using Autodesk.AECDM.RevitConversion.Geometry;
using Autodesk.Revit.DB;
using DtData = Autodesk.AECDM.DataTypes.Data;
using ArgumentException = System.ArgumentException;
using AECDMConversionTools = Autodesk.AECDM.Revit.Conversion.Tools.Constants;

namespace Autodesk.AECDM.RevitConversion.Aec.Geometry
{
    public static partial class Conversion
    {
        public static void To(this Converting<Autodesk.Revit.DB.GeometryInstance> converting, out DtData.Reference result)
        {
            // A missing symbol geometry id and an invalid symbol id both collapse to
            // InvalidElementId, so one check rejects both cases.
            var symbolId = converting.From.GetSymbolGeometryId()?.SymbolId ?? ElementId.InvalidElementId;
            if (ElementId.InvalidElementId == symbolId) throw new ArgumentException("Instance has no valid symbol.", "instance");

            result = new DtData.Reference(converting.Context.GetUniqueGeometryElementIDFor(symbolId.Value, AECDMConversionTools.Formats.Identifiers.Mixed));
        }

        public static void To(this Converting<Autodesk.Revit.DB.GeometryInstance> converting, out Autodesk.AECDM.DataTypes.Aec.Geometry.Piece result)
        {
            var instance = converting.From;
            var context = converting.Context;

            context.Convert<Autodesk.Revit.DB.Transform>(instance.Transform).To(out Autodesk.AECDM.DataTypes.Geometry.Transform transform);

            // Throws ArgumentException for an instance with no valid symbol, after the transform
            // has already been converted.
            converting.To(out DtData.Reference referencedObject);

            result = new Autodesk.AECDM.DataTypes.Aec.Geometry.Piece(instance: new Autodesk.AECDM.DataTypes.Aec.Geometry.Instance(referencedObject), unit: converting.Context.LengthConverter.LengthUnit, transform: transform);
        }
    }
}

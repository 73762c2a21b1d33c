// Stand-in for the IFC exporter library: FamilyInstanceExporter (the members called): the predefined types of columns and members.
using Autodesk.Revit.DB;
using Revit.IFC.Export.Toolkit;

namespace Revit.IFC.Export.Exporter
{
    public static class FamilyInstanceExporter
    {
        public static string GetColumnType(FamilyInstance familyInstance, string defaultType) => PredefinedType(familyInstance, defaultType);

        public static string GetMemberType(FamilyInstance familyInstance, string defaultType) => PredefinedType(familyInstance, defaultType);

        private static string PredefinedType(FamilyInstance familyInstance, string defaultType) =>
            IFCValidateEntry.GetValidIFCType(familyInstance, defaultType)?.ToUpperInvariant();
    }
}

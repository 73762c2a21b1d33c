// Stand-in for the CAD host's data-model API: ExporterIFCUtils, the host's export helpers (the members called).
namespace Autodesk.Revit.DB.IFC
{
    public static class ExporterIFCUtils
    {
        /// <summary>The symbol the instance was placed from (the stand-in keeps no per-instance symbol copies).</summary>
        public static FamilySymbol GetOriginalSymbol(FamilyInstance familyInstance) => familyInstance?.Symbol;
    }
}

// Stand-in for the IFC exporter library: IFCValidateEntry (the member called).
using Autodesk.Revit.DB;
using Revit.IFC.Export.Utility;

namespace Revit.IFC.Export.Toolkit
{
    public static class IFCValidateEntry
    {
        /// <summary>The element's IFC predefined type: its "IfcExportType" parameter when set, else the default.</summary>
        public static string GetValidIFCType(Element element, string defaultType) =>
            NamingUtil.GetOverrideStringValue(element, "IfcExportType", defaultType);
    }
}

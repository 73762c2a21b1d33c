// Stand-in for the IFC exporter library: NamingUtil (the members called): names and their overrides from the element's parameters.
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.IFC;

namespace Revit.IFC.Export.Utility
{
    public static class NamingUtil
    {
        /// <summary>The text of the element's parameter with that name when it has one, else the default.</summary>
        public static string GetOverrideStringValue(Element element, string paramName, string originalValue)
        {
            string value = element?.LookupParameter(paramName)?.AsString();
            return string.IsNullOrEmpty(value) ? originalValue : value;
        }

        public static string GetNameOverride(Element element, string originalValue) => GetOverrideStringValue(element, "IfcName", originalValue);

        public static string GetDescriptionOverride(Element element, string originalValue) => GetOverrideStringValue(element, "IfcDescription", originalValue);

        public static string GetObjectTypeOverride(Element element, string originalValue) => GetOverrideStringValue(element, "IfcObjectType", originalValue);

        public static string GetTagOverride(Element element, string originalValue) => GetOverrideStringValue(element, "IfcTag", originalValue);

        public static string GetIFCName(Element element) => element?.Name;

        public static string CreateIFCElementId(Element element) => element?.Id.ToString();

        /// <summary>The type's name for elements with a type, else the element's.</summary>
        public static string CreateIFCObjectName(ExporterIFC exporterIFC, Element element) =>
            element?.Document?.GetElement(element.GetTypeId())?.Name ?? element?.Name;
    }
}

// Stand-in for the IFC exporter library: ExporterUtil (the members 115/174 call; stubs/IfcExportConfigurations holds another part of it).
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.IFC;

namespace Revit.IFC.Export.Utility
{
    public static class ExporterUtil
    {
        public static void SetGlobalId(IFCAnyHandle handle, string globalId) => handle.SetAttribute("GlobalId", globalId);

        /// <summary>The exporter's own property sets of the element (plain: none are written).</summary>
        public static void ExportRelatedProperties(ExporterIFC exporterIFC, Element element, ProductWrapper productWrapper)
        {
        }
    }
}

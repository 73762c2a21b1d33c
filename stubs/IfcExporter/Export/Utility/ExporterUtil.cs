// Stand-in for the IFC exporter library: ExporterUtil (the members 115/174 and 130 call).
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.IFC;

namespace Revit.IFC.Export.Utility
{
    public static class ExporterUtil
    {
        /// <summary>The document's schedules (not view templates).</summary>
        public static IList<ViewSchedule> CollectSchedules(Document document) =>
            new FilteredElementCollector(document).OfClass(typeof(ViewSchedule)).Cast<ViewSchedule>().Where(s => !s.IsTemplate).ToList();

        public static void SetGlobalId(IFCAnyHandle handle, string globalId) => handle.SetAttribute("GlobalId", globalId);

        /// <summary>The exporter's own property sets of the element (plain: none are written).</summary>
        public static void ExportRelatedProperties(ExporterIFC exporterIFC, Element element, ProductWrapper productWrapper)
        {
        }
    }
}

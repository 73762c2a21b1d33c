// Stand-in for the IFC exporter's configuration library: ExporterUtil, the helper that gathers the schedules exported as property sets.
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Revit.IFC.Export.Utility
{
    public static class ExporterUtil
    {
        /// <summary>The document's schedules (not view templates).</summary>
        public static IList<ViewSchedule> CollectSchedules(Document document) =>
            new FilteredElementCollector(document).OfClass(typeof(ViewSchedule)).Cast<ViewSchedule>().Where(s => !s.IsTemplate).ToList();
    }
}

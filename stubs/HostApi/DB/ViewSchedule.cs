// Stand-in for the CAD host's data-model API: ViewSchedule, a schedule view, split into segments or not.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class ViewSchedule : View
    {
        public ViewSchedule() => ViewType = ViewType.Schedule;

        /// <summary>The number of segments; 0 when the schedule is not split.</summary>
        public int SegmentCount { get; set; }

        public int GetSegmentCount() => SegmentCount;

        /// <summary>The sheet instances that show the segment (-1: the whole schedule).</summary>
        public IList<ElementId> GetScheduleInstances(int segmentIndex) =>
            Document.Elements.OfType<ScheduleSheetInstance>().Where(i => i.ScheduleId == Id && i.SegmentIndex == segmentIndex).Select(i => i.Id).ToList();
    }
}

// Stand-in for the CAD host's data-model API: ScheduleSheetInstance, a schedule (or one segment of it) placed on a sheet.
namespace Autodesk.Revit.DB
{
    public class ScheduleSheetInstance : Element
    {
        public ElementId ScheduleId { get; set; } = ElementId.InvalidElementId;

        /// <summary>The schedule segment shown, or -1 for the whole schedule.</summary>
        public int SegmentIndex { get; set; } = -1;

        /// <summary>The sheet the schedule is placed on.</summary>
        public ElementId OwnerSheetId { get; set; } = ElementId.InvalidElementId;

        /// <summary>Places the schedule on the sheet at the point; needs an open transaction.</summary>
        public static ScheduleSheetInstance Create(Document document, ElementId viewSheetId, ElementId scheduleId, XYZ origin)
        {
            if (!(document.GetElement(viewSheetId) is ViewSheet) || !(document.GetElement(scheduleId) is ViewSchedule))
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The ids are not a sheet and a schedule.", "scheduleId");
            return document.CreateElement(new ScheduleSheetInstance { ScheduleId = scheduleId, OwnerSheetId = viewSheetId, Location = new LocationPoint(origin) });
        }
    }
}

// Stand-in for the CAD host's data-model API: ScheduleSheetInstance, a schedule (or one segment of it) placed on a sheet.
namespace Autodesk.Revit.DB
{
    public class ScheduleSheetInstance : Element
    {
        public ElementId ScheduleId { get; set; } = ElementId.InvalidElementId;

        /// <summary>The schedule segment shown, or -1 for the whole schedule.</summary>
        public int SegmentIndex { get; set; } = -1;
    }
}

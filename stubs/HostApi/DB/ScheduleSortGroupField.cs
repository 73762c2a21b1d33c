// Stand-in for the CAD host's data-model API: ScheduleSortGroupField, one sorting/grouping entry of a schedule.
namespace Autodesk.Revit.DB
{
    public class ScheduleSortGroupField : APIObject
    {
        public ScheduleSortGroupField(ScheduleFieldId fieldId) : this(fieldId, ScheduleSortOrder.Ascending)
        {
        }

        public ScheduleSortGroupField(ScheduleFieldId fieldId, ScheduleSortOrder sortOrder)
        {
            FieldId = fieldId;
            SortOrder = sortOrder;
        }

        public ScheduleFieldId FieldId { get; set; }

        public ScheduleSortOrder SortOrder { get; set; }

        public bool ShowHeader { get; set; }

        public bool ShowFooter { get; set; }

        public bool ShowFooterTitle { get; set; }

        public bool ShowFooterCount { get; set; }

        public bool ShowBlankLine { get; set; }
    }
}

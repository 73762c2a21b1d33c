// Stand-in for the CAD host's data-model API: ScheduleField.
namespace Autodesk.Revit.DB
{
    public class ScheduleField : APIObject
    {
        /// <summary>
        /// Revit has no public constructor; this one makes a field with no schedulable field behind
        /// it.
        /// </summary>
        public ScheduleField()
        {
        }

        internal ScheduleField(ScheduleFieldId fieldId, SchedulableField schedulableField)
        {
            FieldId = fieldId;
            m_schedulableField = schedulableField;
            ColumnHeading = schedulableField.Name;
        }

        private readonly SchedulableField m_schedulableField;

        public ScheduleFieldId FieldId { get; }

        public ElementId ParameterId => m_schedulableField?.ParameterId ?? ElementId.InvalidElementId;

        public SchedulableField GetSchedulableField() => m_schedulableField;

        public string GetName() => m_schedulableField?.Name ?? ColumnHeading;

        public string ColumnHeading { get; set; } = "";
    }
}

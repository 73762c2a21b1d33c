// Stand-in for the CAD host's data-model API: ScheduleFilter, a condition on one field of a schedule.
namespace Autodesk.Revit.DB
{
    public class ScheduleFilter : APIObject
    {
        private readonly object m_value;

        public ScheduleFilter(ScheduleFieldId fieldId, ScheduleFilterType filterType)
        {
            FieldId = fieldId;
            FilterType = filterType;
        }

        public ScheduleFilter(ScheduleFieldId fieldId, ScheduleFilterType filterType, string value) : this(fieldId, filterType) => m_value = value;

        public ScheduleFilter(ScheduleFieldId fieldId, ScheduleFilterType filterType, int value) : this(fieldId, filterType) => m_value = value;

        public ScheduleFilter(ScheduleFieldId fieldId, ScheduleFilterType filterType, double value) : this(fieldId, filterType) => m_value = value;

        public ScheduleFilter(ScheduleFieldId fieldId, ScheduleFilterType filterType, ElementId value) : this(fieldId, filterType) => m_value = value;

        public ScheduleFieldId FieldId { get; set; }

        public ScheduleFilterType FilterType { get; set; }

        public bool IsNullValue => m_value == null;

        public bool IsStringValue => m_value is string;

        public bool IsIntegerValue => m_value is int;

        public bool IsDoubleValue => m_value is double;

        public bool IsElementIdValue => m_value is ElementId;

        /// <summary>
        /// A value of another kind gives null, 0, 0.0 or the invalid id in this stub, unlike the
        /// host, which throws.
        /// </summary>
        public string GetStringValue() => m_value as string;

        public int GetIntegerValue() => m_value is int i ? i : 0;

        public double GetDoubleValue() => m_value is double d ? d : 0.0;

        public ElementId GetElementIdValue() => m_value as ElementId ?? ElementId.InvalidElementId;
    }
}

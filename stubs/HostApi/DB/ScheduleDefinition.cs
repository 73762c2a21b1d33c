// Stand-in for the CAD host's data-model API: ScheduleDefinition, a schedule's category, fields, filters and sorting/grouping.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class ScheduleDefinition : APIObject
    {
        private readonly ViewSchedule m_schedule;
        private readonly List<ScheduleField> m_fields = new List<ScheduleField>();
        private readonly List<ScheduleSortGroupField> m_sortGroupFields = new List<ScheduleSortGroupField>();
        private readonly List<ScheduleFilter> m_filters = new List<ScheduleFilter>();
        private int m_nextFieldId;

        internal ScheduleDefinition(ViewSchedule schedule, ElementId categoryId)
        {
            m_schedule = schedule;
            CategoryId = categoryId;
        }

        public ElementId CategoryId { get; }

        /// <summary>The fields the schedule can show: Count, then the parameters of the category's elements, by name.</summary>
        public IList<SchedulableField> GetSchedulableFields()
        {
            // Only parameters carried by existing elements of the category are offered, one per
            // name and all as Instance fields, so an empty category offers just Count; Revit lists
            // the category's parameters whether elements exist or not, and marks type parameters
            // as ElementType.
            var fields = new List<SchedulableField> { new SchedulableField(ScheduleFieldType.Count, ElementId.InvalidElementId, "Count") };
            IEnumerable<Parameter> parameters = m_schedule.Document.Elements
                .Where(e => e.Category?.Id.Value == CategoryId.Value)
                .SelectMany(e => e.GetOrderedParameters());
            foreach (Parameter parameter in parameters.GroupBy(p => p.Definition.Name).Select(g => g.First()).OrderBy(p => p.Definition.Name))
                fields.Add(new SchedulableField(ScheduleFieldType.Instance, parameter.Id, parameter.Definition.Name));
            return fields;
        }

        public int GetFieldCount() => m_fields.Count;

        public ScheduleField GetField(int index) => m_fields[index];

        /// <summary>
        /// An unknown id gives null here, where Revit throws.
        /// </summary>
        public ScheduleField GetField(ScheduleFieldId fieldId) => m_fields.FirstOrDefault(f => f.FieldId.Equals(fieldId));

        public ScheduleField AddField(SchedulableField schedulableField)
        {
            var field = new ScheduleField(new ScheduleFieldId(m_nextFieldId++), schedulableField);
            Change(() => m_fields.Remove(field));
            m_fields.Add(field);
            return field;
        }

        public int GetSortGroupFieldCount() => m_sortGroupFields.Count;

        public ScheduleSortGroupField GetSortGroupField(int index) => m_sortGroupFields[index];

        public void AddSortGroupField(ScheduleSortGroupField sortGroupField)
        {
            RequireField(sortGroupField.FieldId);
            Change(() => m_sortGroupFields.Remove(sortGroupField));
            m_sortGroupFields.Add(sortGroupField);
        }

        public void RemoveSortGroupField(int index)
        {
            ScheduleSortGroupField removed = m_sortGroupFields[index];
            Change(() => m_sortGroupFields.Insert(index, removed));
            m_sortGroupFields.RemoveAt(index);
        }

        public int GetFilterCount() => m_filters.Count;

        public ScheduleFilter GetFilter(int index) => m_filters[index];

        public void AddFilter(ScheduleFilter filter)
        {
            RequireField(filter.FieldId);
            Change(() => m_filters.Remove(filter));
            m_filters.Add(filter);
        }

        public void RemoveFilter(int index)
        {
            ScheduleFilter removed = m_filters[index];
            Change(() => m_filters.Insert(index, removed));
            m_filters.RemoveAt(index);
        }

        private void RequireField(ScheduleFieldId fieldId)
        {
            if (GetField(fieldId) == null)
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The field is not in the schedule.", "fieldId");
        }

        private void Change(System.Action undo) => m_schedule.Modify(undo);
    }
}

// Stand-in for the CAD host's data-model API: ViewSchedule, a schedule view, split into segments or not.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class ViewSchedule : View
    {
        public ViewSchedule() => ViewType = ViewType.Schedule;

        public ScheduleDefinition Definition { get; private set; }

        /// <summary>Makes an empty schedule of the category; needs an open transaction.</summary>
        public static ViewSchedule CreateSchedule(Document document, ElementId categoryId)
        {
            Category category = Category.GetCategory(document, categoryId) ??
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The category can't be scheduled.", "categoryId");
            var schedule = new ViewSchedule();
            schedule.Definition = new ScheduleDefinition(schedule, categoryId);
            document.CreateElement(schedule);
            schedule.Name = category.Name + " Schedule";
            return schedule;
        }

        /// <summary>Writes the schedule as delimited text: a heading row, then one row per element of its category.</summary>
        public void Export(string folder, string name, ViewScheduleExportOptions options)
        {
            var fields = Enumerable.Range(0, Definition?.GetFieldCount() ?? 0).Select(i => Definition.GetField(i)).ToList();
            string Cell(string text) => options.TextQualifier + (text ?? "") + options.TextQualifier;
            var lines = new List<string> { string.Join(options.FieldDelimiter, fields.Select(f => Cell(f.ColumnHeading))) };
            foreach (Element element in Document.Elements.Where(e => Definition != null && e.Category?.Id.Value == Definition.CategoryId.Value))
                lines.Add(string.Join(options.FieldDelimiter, fields.Select(f => Cell(element.LookupParameter(f.GetName())?.AsValueString()))));
            System.IO.File.WriteAllLines(System.IO.Path.Combine(folder, name), lines);
        }

        /// <summary>The number of segments; 0 when the schedule is not split.</summary>
        public int SegmentCount { get; set; }

        public int GetSegmentCount() => SegmentCount;

        /// <summary>The sheet instances that show the segment (-1: the whole schedule).</summary>
        public IList<ElementId> GetScheduleInstances(int segmentIndex) =>
            Document.Elements.OfType<ScheduleSheetInstance>().Where(i => i.ScheduleId == Id && i.SegmentIndex == segmentIndex).Select(i => i.Id).ToList();
    }
}

// Stand-in for the CAD host's data-model API: SchedulableField, a parameter a schedule can show.
namespace Autodesk.Revit.DB
{
    public class SchedulableField : APIObject
    {
        public SchedulableField(ScheduleFieldType fieldType, ElementId parameterId, string name)
        {
            FieldType = fieldType;
            ParameterId = parameterId;
            Name = name;
        }

        public ScheduleFieldType FieldType { get; }

        public ElementId ParameterId { get; }

        internal string Name { get; }

        public string GetName(Document document) => Name;
    }
}

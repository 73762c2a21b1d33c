// Stand-in for the CAD host's data-model API: ScheduleField.
namespace Autodesk.Revit.DB
{
    public class ScheduleField : APIObject
    {
        public string ColumnHeading { get; set; } = "";
    }
}

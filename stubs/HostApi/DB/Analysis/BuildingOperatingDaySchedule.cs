// Stand-in for the CAD host's data-model API: BuildingOperatingDaySchedule, a day's operating schedule.
namespace Autodesk.Revit.DB.Analysis
{
    public class BuildingOperatingDaySchedule : Element
    {
        public string ScheduleName { get; set; }
    }
}

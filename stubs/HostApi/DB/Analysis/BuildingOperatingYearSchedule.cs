// Stand-in for the CAD host's data-model API: BuildingOperatingYearSchedule, a year's operating schedule of day schedules.
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Analysis
{
    public class BuildingOperatingYearSchedule : Element
    {
        public string ScheduleName { get; set; }

        /// <summary>The day schedule of each day of the year (0-based); a missing day has none.</summary>
        public Dictionary<int, BuildingOperatingDaySchedule> Days { get; } = new Dictionary<int, BuildingOperatingDaySchedule>();

        public BuildingOperatingDaySchedule GetScheduleForDay(System.DateTime day) => Days.TryGetValue(day.DayOfYear - 1, out BuildingOperatingDaySchedule s) ? s : null;
    }
}

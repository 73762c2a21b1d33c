/*
 * Finds a schedule's id from its name. GetScheduleByName rejects a blank name and stores it in a
 * field; Execute scans the ViewSchedule elements of the active document and returns the id of the
 * first name match. When none matches, or on error, the result comes from HandleError.
 */
using System.ComponentModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelContextProtocol.Server;

namespace Autodesk.Assistant.Tools.Tools.Schedule
{
    [McpServerToolType, RevitMCPTool(ForPrivateServer = true)]
    public class GetScheduleByNameTool : ToolBase
    {
        private string m_scheduleName = string.Empty;

        public override string ToolName => "getScheduleByName";

        [McpServerTool(Name = "getScheduleByName", Title = "Get Schedule By Name", ReadOnly = true)]
        [Description("Get a schedule by its name. Returns the schedule ID if found, or an error message if not found.")]
        public Dictionary<string, object> GetScheduleByName(
            [Description("The name of the schedule to find")] string scheduleName)
        {
            // A blank name is rejected before ProcessRequest, so Execute never searches for an
            // empty name.
            if (string.IsNullOrWhiteSpace(scheduleName))
            {
                return HandleError("Argument exception for 'scheduleName': Schedule name cannot be empty");
            }

            m_scheduleName = scheduleName;

            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                Document doc = uiApp.ActiveUIDocument.Document;

                FilteredElementCollector collector = new FilteredElementCollector(doc)
                    .OfClass(typeof(ViewSchedule));

                foreach (Element element in collector)
                {
                    // Matching ignores case, so "Door Schedule" also matches "door schedule". When
                    // several schedules match, the first in collector order is returned.
                    if (element is ViewSchedule schedule && string.Equals(schedule.Name, m_scheduleName, StringComparison.OrdinalIgnoreCase))
                    {
                        // The id is returned as a long, the form that the other schedule tools
                        // accept.
                        return new Dictionary<string, object>
                        {
                            { "scheduleId", schedule.Id.Value }
                        };
                    }
                }

                // A missing name is reported as an error result, not as an empty success.
                return HandleError($"Schedule with name '{m_scheduleName}' not found.");
            }
            catch (Exception ex)
            {
                return HandleError($"An error occurred: {ex.Message}");
            }
        }
    }
}

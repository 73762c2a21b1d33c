/*
 * Looks up the id of a schedule by its name. GetScheduleByName rejects a blank name and stores it
 * in a field. Execute scans every schedule view in the active document and returns the id of the
 * first one whose name matches ignoring case, or throws when none matches.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelContextProtocol;
using ModelContextProtocol.Server;

namespace Autodesk.MCP.Tools.Tools.Schedule
{
    [McpServerToolType]
    [RevitMCPTool(ForPrivateServer = true)]
    public class GetScheduleByNameTool : ToolBase
    {
        public override string ToolName { get; } = "get_schedule_by_name";

        private string m_scheduleName;

        [McpServerTool(Name = "get_schedule_by_name", Title = "Get Schedule By Name", ReadOnly = true)]
        [Description("Gets Id of schedule with given name. Example of a simple prompt to call the tool: Give me Id of the schedule named Rooms Schedule.")]
        public Dictionary<string, object> GetScheduleByName(
            [Description("Name of the schedule to find Id for.")] string scheduleName)
        {
            if (string.IsNullOrWhiteSpace(scheduleName))
            {
                throw new McpException("Argument exception for 'scheduleName': Schedule name cannot be empty.");
            }

            m_scheduleName = scheduleName;

            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            Document doc = uiApp.ActiveUIDocument.Document;

            var collector = new FilteredElementCollector(doc).OfClass(typeof(ViewSchedule));

            foreach (Autodesk.Revit.DB.Element element in collector)
            {
                // The comparison ignores case, so 'rooms schedule' finds 'Rooms Schedule'. If
                // several names differ only in case, the collector's order decides which id is
                // returned.
                if (element is ViewSchedule schedule && string.Equals(schedule.Name, m_scheduleName, System.StringComparison.OrdinalIgnoreCase))
                {
                    return new Dictionary<string, object>
                    {
                        { "scheduleId", schedule.Id.Value }
                    };
                }
            }

            // Reached only when no schedule matched, so a miss is reported as an error rather than
            // as an empty result.
            throw new McpException($"Schedule with name '{m_scheduleName}' not found.");
        }
    }
}

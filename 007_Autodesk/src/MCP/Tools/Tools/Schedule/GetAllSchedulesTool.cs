/*
 * Lists every schedule view in the active document as pairs of name and id. GetAllSchedules takes
 * no arguments and returns the ProcessRequest result, while Execute collects the ViewSchedule
 * elements and builds the response.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.MCP.Tools.Properties;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelContextProtocol;
using ModelContextProtocol.Server;

namespace Autodesk.MCP.Tools.Tools.Schedule
{
    [McpServerToolType]
    [RevitMCPTool(ForPrivateServer = true)]
    public class GetAllSchedulesTool : ToolBase
    {
        public override string ToolName { get; } = "get_all_schedules";

        [McpServerTool(Name = "get_all_schedules", Title = "Get All Schedules", ReadOnly = true)]
        [Description("Gets Ids and names of all schedules in the document. Example of a simple prompt to call the tool: List me all schedules in the project.")]
        public Dictionary<string, object> GetAllSchedules()
        {
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            Document doc = uiApp.ActiveUIDocument.Document;

            var collector = new FilteredElementCollector(doc).OfClass(typeof(ViewSchedule));
            var schedules = new List<Dictionary<string, object>>();

            // OfClass already narrows the elements to ViewSchedule; the pattern test supplies the
            // typed variable used for Name and Id.
            foreach (Autodesk.Revit.DB.Element element in collector)
            {
                if (element is ViewSchedule schedule)
                {
                    // Each entry uses the keys 'name' and 'Id', with the id given as its long
                    // value.
                    schedules.Add(new Dictionary<string, object>
                    {
                        { "name", schedule.Name },
                        { "Id", schedule.Id.Value }
                    });
                }
            }

            // When no schedules exist, the result has a 'message' key instead of an empty
            // 'schedules' list, so callers must check for either key.
            if (schedules.Count == 0)
            {
                return new Dictionary<string, object>
                {
                    { "message", "No schedules found in the document." }
                };
            }

            return new Dictionary<string, object>
            {
                { "schedules", schedules }
            };
        }
    }
}

/*
 * Lists the name and id of every ViewSchedule element in the active document. GetAllSchedules only
 * calls ProcessRequest; Execute collects the elements and builds one dictionary for each. Errors
 * come back through HandleError.
 */
using System.ComponentModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelContextProtocol.Server;

namespace Autodesk.Assistant.Tools.Tools.Schedule
{
    [McpServerToolType, RevitMCPTool(ForPrivateServer = true)]
    public class GetAllSchedulesTool : ToolBase
    {
        public override string ToolName => "getAllSchedules";

        [McpServerTool(Name = "getAllSchedules", Title = "Get All Schedules", ReadOnly = true)]
        [Description("Get all schedules in the current document with their names and IDs.")]
        public Dictionary<string, object> GetAllSchedules()
        {
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                Document doc = uiApp.ActiveUIDocument.Document;

                // OfClass narrows the collection to ViewSchedule elements, and the type check
                // below gives typed access to Name and Id.
                FilteredElementCollector collector = new FilteredElementCollector(doc)
                    .OfClass(typeof(ViewSchedule));

                List<Dictionary<string, object>> schedules = new List<Dictionary<string, object>>();

                foreach (Element element in collector)
                {
                    if (element is ViewSchedule schedule)
                    {
                        // Ids are returned as longs, the form the other schedule tools take as
                        // input.
                        schedules.Add(new Dictionary<string, object>
                        {
                            { "name", schedule.Name },
                            { "id", schedule.Id.Value }
                        });
                    }
                }

                // An empty document returns a "message" key instead of "schedules", so callers
                // must check which key is present.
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
            catch (Exception ex)
            {
                return HandleError($"An error occurred: {ex.Message}");
            }
        }
    }
}

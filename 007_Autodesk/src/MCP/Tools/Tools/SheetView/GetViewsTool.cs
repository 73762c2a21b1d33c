/*
 * Lists the ordinary views of the active document and marks which one is active. Execute collects
 * all non-type View elements and drops schedules, sheets, browser, internal and undefined views,
 * and templates. It writes the id, name and view type for each view that remains. The result holds
 * the serialized list and its count, which includes only the views that passed the filter.
 */
using System.Collections.Generic;
using System.ComponentModel;

using Autodesk.MCP.Tools.Properties;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using ModelContextProtocol.Server;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Autodesk.MCP.Tools.Tools.SheetView
{
    [McpServerToolType]
    [RevitMCPTool(ForPrivateServer = true)]
    public class GetViewsTool : ToolBase
    {
        public override string ToolName => "get_views";

        [McpServerTool(
            Name = "get_views",
            Title = "Get All Views",
            ReadOnly = true),
            Description("Gets all model views in form of Id, name and type. Information about which view is the active view is also returned. Example of a simple prompt to call the tool: List me all views in my project.")]
        public Dictionary<string, object> GetViews()
        {
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            Document doc = uiApp.ActiveUIDocument.Document;
            JArray viewsJson = new JArray();
            var filteredList = new FilteredElementCollector(doc);
            // The active view id is read once before the loop and compared with each view's id to
            // decide where the active-view note goes.
            ElementId activeViewId = doc.ActiveView.Id;
            // WhereElementIsNotElementType keeps view instances only; templates are still in this
            // set and are removed by the IsTemplate test below.
            var views = filteredList.OfClass(typeof(View))
                .WhereElementIsNotElementType()
                .ToElements();
            foreach (var item in views)
            {
                if (item is View view)
                {
                    // Filter out invalid view types
                    if (view is ViewSchedule
                        || view is ViewSheet
                        || view.ViewType == ViewType.ProjectBrowser
                        || view.ViewType == ViewType.SystemBrowser
                        || view.ViewType == ViewType.Internal
                        || view.ViewType == ViewType.Undefined
                        || view.IsTemplate)
                    {
                        continue;
                    }

                    JObject viewObj = new JObject();
                    viewObj.Add("Id", view.Id.Value);
                    viewObj.Add("Name", view.Name);
                    viewObj.Add("Type", view.ViewType.ToString());

                    // Only the matching view gets the extra note key; every other view carries
                    // just Id, Name and Type.
                    if (view.Id == activeViewId)
                    {
                        viewObj["note"] = "This is the active view.";
                    }

                    viewsJson.Add(viewObj);
                }
            }
            return new Dictionary<string, object>
            {
                { "views", JsonConvert.SerializeObject(viewsJson)},
                { "viewsCount", viewsJson.Count}
            };
        }
    }
}

/*
 * Reports every view template in the active document as JSON. Execute collects the view instances
 * whose IsTemplate flag is set and sorts them by view type name and then by template name. For
 * each template it writes the id, name, type, a family label from GetViewFamily, scale, detail
 * level and display style. All results are serialized into one string under the Templates key, and
 * a project with no templates gives an empty JSON array.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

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
    public class GetAllViewTemplatesTool : ToolBase
    {
        public override string ToolName => "get_all_view_templates";

        [McpServerTool(
            Name = "get_all_view_templates",
            Title = "Get All View Templates",
            ReadOnly = true),
            Description("Gets information about all project view templates, including their Ids, names, view types, scales, and display settings. Example of a simple prompt to call the tool: List me all view templates in my project.")]
        public Dictionary<string, object> GetAllViewTemplates()
        {
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            Document doc = uiApp.ActiveUIDocument.Document;
            JArray templates = new JArray();

            // Collect all view templates in the project
            var filteredList = new FilteredElementCollector(doc);
            // Templates are ordered by the text of ViewType rather than its numeric value, so
            // CeilingPlan sorts before FloorPlan; templates of the same type are then ordered by
            // name.
            IEnumerable<View> viewTemplates = filteredList
                .OfClass(typeof(View))
                .WhereElementIsNotElementType()
                .Cast<View>()
                .Where(v => v.IsTemplate)
                .OrderBy(v => v.ViewType.ToString())
                .ThenBy(v => v.Name);

            foreach (var template in viewTemplates)
            {
                JObject templateObj = new JObject();
                templateObj.Add("Id", template.Id.Value);
                templateObj.Add("Name", template.Name);

                // View type information
                templateObj.Add("ViewType", template.ViewType.ToString());
                templateObj.Add("ViewFamily", GetViewFamily(template));

                // Graphics-related settings
                templateObj.Add("Scale", template.Scale);
                templateObj.Add("DetailLevel", template.DetailLevel.ToString());
                templateObj.Add("DisplayStyle", template.DisplayStyle.ToString());

                templates.Add(templateObj);
            }

            return new Dictionary<string, object>
            {
                { "Templates", JsonConvert.SerializeObject(templates) }
            };
        }

        /// <summary>
        /// Maps the nine listed view types to short labels, so ThreeD becomes 3D and DrawingSheet
        /// becomes Sheet. Any other type falls back to the enum's own name, which means a label is
        /// produced for every view type.
        /// </summary>
        private string GetViewFamily(View view)
        {
            return view.ViewType switch
            {
                ViewType.FloorPlan => "FloorPlan",
                ViewType.CeilingPlan => "CeilingPlan",
                ViewType.Elevation => "Elevation",
                ViewType.Section => "Section",
                ViewType.ThreeD => "3D",
                ViewType.DraftingView => "Drafting",
                ViewType.Legend => "Legend",
                ViewType.Schedule => "Schedule",
                ViewType.DrawingSheet => "Sheet",
                _ => view.ViewType.ToString()
            };
        }
    }
}

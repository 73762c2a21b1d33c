/*
 * Lists the viewports on one sheet of the active document, giving each one's viewport id, the id
 * of the view it shows and its box center. The tool method stores the sheet id for Execute.
 * Execute throws McpException for an id that is not a sheet; otherwise it serializes one JSON
 * object per viewport into a single string under the key viewports.
 */
using System.Collections.Generic;
using System.ComponentModel;

using Autodesk.MCP.Tools.Properties;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using ModelContextProtocol;
using ModelContextProtocol.Server;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Autodesk.MCP.Tools.Tools.SheetView
{
    [McpServerToolType]
    [RevitMCPTool(ForPrivateServer = true)]
    public class GetAllViewPortsForASheetTool : ToolBase
    {
        public override string ToolName => "get_all_view_ports_for_a_sheet";

        [McpServerTool(
            Name = "get_all_view_ports_for_a_sheet",
            Title = "Get All Viewports for a Sheet",
            ReadOnly = true),
            Description("Gets all viewports for a sheet in form of viewport Id, view Id and center. Example of a simple prompt to call the tool: List me all viewports from the sheet with Id 10021.")]
        public Dictionary<string, object> GetAllViewPortsForASheet(
            [Description("Id of the sheet to get the viewports for.")] 
            long sheetId)
        {
            // Execute reads this field, so it is set before ProcessRequest is called.
            _sheetId = sheetId;
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            Document doc = uiApp.ActiveUIDocument.Document;
            ViewSheet sheet = doc.GetElement(new ElementId(_sheetId)) as ViewSheet;
            if (sheet == null)
            {
                throw new McpException($"The sheet Id {_sheetId} is invalid.");
            }
            JArray viewports = new JArray();
            var viewportIds = sheet.GetAllViewports();
            foreach (var id in viewportIds)
            {
                // Ids that do not resolve to a Viewport element are skipped and leave no entry in
                // the output.
                if (doc.GetElement(id) is not Viewport viewport)
                {
                    continue;
                }
                var center = viewport.GetBoxCenter();
                JObject viewportData = new JObject();
                viewportData.Add("ViewportId", viewport.Id.Value);
                viewportData.Add("ViewId", viewport.ViewId.Value);
                // Only X and Y of the box center are kept, as a two-item array; the Z value is
                // dropped.
                viewportData.Add("Center", new JArray(center.X, center.Y));
                viewports.Add(viewportData);
            }
            return new Dictionary<string, object>
            {
                { "viewports", JsonConvert.SerializeObject(viewports) }
            };
        }

        private long _sheetId;
    }
}

/*
 * Lists every sheet in the active document with its id, name and sheet number. Execute gathers the
 * elements of class ViewSheet and serializes one object per sheet into a single JSON string. It
 * returns that string together with the number of sheets written.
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
    public class GetSheetsTool : ToolBase
    {
        public override string ToolName => "get_sheets";

        [McpServerTool(
            Name = "get_sheets",
            Title = "Get All Sheets",
            ReadOnly = true),
            Description("Gets all model sheets in form of Id, name and number. Example of a simple prompt to call the tool: List me all sheets in my project.")]
        public Dictionary<string, object> GetSheets()
        {
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            Document doc = uiApp.ActiveUIDocument.Document;
            JArray sheets = new JArray();
            var filteredList = new FilteredElementCollector(doc);
            var viewSheets = filteredList.OfClass(typeof(ViewSheet)).ToElements();
            foreach (var item in viewSheets)
            {
                // The type test guards the cast: only elements that are ViewSheet reach the
                // output, and sheetsCount counts exactly these.
                if (item is ViewSheet sheet)
                {
                    JObject obj = new JObject();
                    obj.Add("Id", sheet.Id.Value);
                    obj.Add("Name", sheet.Name);
                    obj.Add("Number", sheet.SheetNumber);
                    sheets.Add(obj);
                }
            }
            // sheetsCount is taken from the JSON array, so it matches the number of entries in the
            // string; a project with no sheets gives an empty array and a count of 0.
            return new Dictionary<string, object>
            {
                { "sheets", JsonConvert.SerializeObject(sheets)},
                { "sheetsCount", sheets.Count}
            };
        }
    }
}

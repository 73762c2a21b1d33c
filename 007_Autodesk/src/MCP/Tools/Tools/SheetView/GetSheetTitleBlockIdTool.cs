/*
 * Returns the title block id of one sheet in the active document. Execute throws McpException when
 * the id is not a sheet, and also when the sheet reports InvalidElementId as its title block. A
 * successful result therefore carries a real id, written as text under titleBlockId.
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
    public class GetSheetTitleBlockIdTool : ToolBase
    {
        public override string ToolName => "get_sheet_title_block_id";

        [McpServerTool(
            Name = "get_sheet_title_block_id",
            Title = "Get Sheet Title Block Id",
            ReadOnly = true),
            Description("Gets the title block Id for a sheet. Example of a simple prompt to call the tool: Give me the title block Id for the sheet with Id 10021.")]
        public Dictionary<string, object> GetSheetTitleBlockId(
            [Description("Id of the sheet to get the title block Id for.")] 
            long sheetId)
        {
            // Execute reads this field, so it is set before ProcessRequest is called.
            m_sheetId = sheetId;
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            Document doc = uiApp.ActiveUIDocument.Document;
            ViewSheet sheet = doc.GetElement(new ElementId(m_sheetId)) as ViewSheet;
            if (sheet == null)
            {
                throw new McpException($"The sheet Id {m_sheetId} is invalid.");
            }
            ElementId id = sheet.SheetTitleBlockId;
            if (id == ElementId.InvalidElementId)
            {
                throw new McpException("No title block found on the sheet.");
            }
            // The id is returned through ToString, so callers receive a string here, unlike the
            // numeric Value the other tools return.
            return new Dictionary<string, object>
            {
                { "titleBlockId", id.ToString() }
            };
        }

        private long m_sheetId;
    }
}

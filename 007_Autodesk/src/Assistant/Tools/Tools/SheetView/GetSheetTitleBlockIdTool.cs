/*
 * Returns the id of the title block on one sheet. The tool method stores the sheet id in a field
 * for Execute. Execute resolves the sheet, reads SheetTitleBlockId and returns it as text under
 * 'titleBlockId'; a bad id or a sheet without a title block becomes an error.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ModelContextProtocol.Server;
using System.ComponentModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Autodesk.Assistant.Tools.Tools.SheetView
{
    [McpServerToolType, RevitMCPTool(ForPrivateServer = true)]
    public class GetSheetTitleBlockIdTool : ToolBase
    {
        public override string ToolName => "getSheetTitleBlockId";

        [McpServerTool(Name = "getSheetTitleBlockId", Title = "Get Sheet Title Block ID", ReadOnly = true)]
        [Description("Get the title block id for a Revit sheet.")]
        public Dictionary<string, object> GetSheetTitleBlockId([Description("The sheet id")] long sheetId)
        {
            m_sheetId = sheetId;
            return ProcessRequest();
        }

        private long m_sheetId;

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                Document doc = uiApp.ActiveUIDocument.Document;
                var sheet = doc.GetElement(new ElementId(m_sheetId)) as ViewSheet;
                // Ids of missing elements and of views that are not sheets both give null from the
                // cast.
                if (sheet == null)
                {
                    throw new Exception("Invalid sheet id!");
                }
                var titleBlockId = sheet.SheetTitleBlockId;
                // A sheet without a title block reports InvalidElementId, which is turned into an
                // error instead of being returned as an id.
                if (titleBlockId == ElementId.InvalidElementId)
                {
                    throw new Exception("No title block found on the sheet!");
                }
                // The id is returned as text from ElementId.ToString, while the listing tools put
                // the long value directly into their JSON.
                var result = new Dictionary<string, object>
                {
                    { "titleBlockId", titleBlockId.ToString() }
                };
                return result;
            }
            catch (Exception ex)
            {
                return HandleError($"An error occurred: {ex.Message}");
            }
        }
    }
}

/*
 * Renames one sheet in the active document. The tool method stores the sheet id and the new name.
 * Execute resolves the id to a ViewSheet and throws McpException if it is not one; otherwise it
 * assigns the name inside a transaction and reports Success.
 */
using System.Collections.Generic;
using System.ComponentModel;

using Autodesk.MCP.Tools.Properties;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using ModelContextProtocol;
using ModelContextProtocol.Server;

namespace Autodesk.MCP.Tools.Tools.SheetView
{
    [McpServerToolType]
    [RevitMCPTool(ForPrivateServer = true)]
    public class RenameSheetTool : ToolBase
    {
        public override string ToolName => "rename_sheet";

        [McpServerTool(
            Name = "rename_sheet",
            Title = "Rename Sheet", 
            ReadOnly = false),
            Description("Changes a sheet name to given value. Example of a simple prompt to call the tool: Rename the sheet with Id 10021 to Elevations and Sections.")]
        public Dictionary<string, object> RenameSheet(
            [Description("Id of the sheet the name is changed for.")] 
            long sheetId,
            [Description("Name to be applied to the sheet.")] 
            string newName)
        {
            // Execute reads both fields, so they are set together before ProcessRequest is called.
            m_sheetId = sheetId;
            m_sheetName = newName;
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            Document doc = uiApp.ActiveUIDocument.Document;
            var sheet = doc.GetElement(new ElementId(m_sheetId)) as ViewSheet;
            if (sheet == null)
            {
                throw new McpException($"The sheet Id {m_sheetId} is invalid.");
            }
            // Changing the name modifies the document, so the assignment has to happen between
            // Start and Commit of a transaction.
            using (Transaction trans = new Transaction(doc))
            {
                trans.Start(Properties.Resources.Transaction_RenameSheet);
                sheet.Name = m_sheetName;
                trans.Commit();
            }
            return new Dictionary<string, object>
            {
                { "status", "Success" }
            };
        }

        private long m_sheetId;
        private string m_sheetName;
    }
}

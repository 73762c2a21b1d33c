/*
 * Sets the number of one sheet in the active document. The tool method stores the sheet id and the
 * new number. Execute resolves the id to a ViewSheet and throws McpException if it is not one;
 * otherwise it assigns SheetNumber inside a transaction and returns Success.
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
    public class SetSheetNumberTool : ToolBase
    {
        public override string ToolName => "set_sheet_number";

        [McpServerTool(
            Name = "set_sheet_number",
            Title = "Set Sheet Number", 
            ReadOnly = false),
            Description("Sets the sheet number for a sheet to given value. Example of a simple prompt to call the tool: Set the number of the sheet with Id 10021 to B404.")]
        public Dictionary<string, object> SetSheetNumber(
            [Description("Id of the sheet the number is changed for.")] 
            long sheetId,
            [Description("Number to be applied to the sheet.")] 
            string sheetNumber)
        {
            // Execute reads both fields, so they are set before ProcessRequest is called.
            m_sheetId = sheetId;
            m_sheetNumber = sheetNumber;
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
            // A transaction is needed because the assignment modifies the document; the number is
            // passed through exactly as given, for example B404.
            using (Transaction trans = new Transaction(doc))
            {
                trans.Start(Properties.Resources.Transaction_SetSheetNumber);
                sheet.SheetNumber = m_sheetNumber;
                trans.Commit();
            }
            return new Dictionary<string, object>
            {
                { "status", "Success" }
            };
        }

        private long m_sheetId;
        private string m_sheetNumber;
    }
}

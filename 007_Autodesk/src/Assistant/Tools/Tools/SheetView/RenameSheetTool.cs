/*
 * Renames one sheet to the given text. The tool method stores the sheet id and the new name in
 * fields for Execute. Execute resolves the sheet and sets its Name in a transaction; success
 * returns an empty dictionary and any failure returns a HandleError result.
 */
using ModelContextProtocol.Server;
using System.ComponentModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Autodesk.Assistant.Tools.Tools.SheetView
{
    [McpServerToolType, RevitMCPTool(ForPrivateServer = true)]
    public class RenameSheetTool : ToolBase
    {
        public override string ToolName => "renameSheet";

        [McpServerTool(Name = "renameSheet", Title = "Rename Sheet", ReadOnly = false)]
        [Description("Rename a Revit sheet to the given name.")]
        public Dictionary<string, object> RenameSheet(
            [Description("The sheet id")] long sheetId,
            [Description("The given name")] string newName
            )
        {
            m_sheetId = sheetId;
            m_sheetName = newName;
            return ProcessRequest();
        }

        private long m_sheetId;
        private string m_sheetName;

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                Document doc = uiApp.ActiveUIDocument.Document;
                var sheet = doc.GetElement(new ElementId(m_sheetId)) as ViewSheet;
                // Missing ids and elements that are not sheets give null from the cast.
                if (sheet == null)
                {
                    throw new Exception("Invalid sheet id!");
                }
                using (Transaction transaction = new Transaction(doc))
                {
                    transaction.Start("Rename sheet");
                    // If the Name setter rejects the value, Commit is skipped. Disposing the
                    // still-started transaction at the end of the using block rolls it back before
                    // the outer catch reports the error.
                    sheet.Name = m_sheetName;
                    transaction.Commit();
                }
            }
            catch (Exception ex)
            {
                return HandleError($"An error occurred: {ex.Message}");
            }
            // This is reached only on success, and the empty dictionary carries no status entry.
            return new Dictionary<string, object>();
        }
    }
}

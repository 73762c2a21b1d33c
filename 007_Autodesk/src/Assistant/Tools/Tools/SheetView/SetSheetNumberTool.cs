/*
 * Sets the sheet number of one sheet to the given text. The tool method stores the sheet id and
 * the number in fields for Execute. Execute resolves the sheet and assigns SheetNumber inside a
 * transaction; success returns an empty dictionary and failures return a HandleError result.
 */
using ModelContextProtocol.Server;
using System.ComponentModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Autodesk.Assistant.Tools.Tools.SheetView
{
    [McpServerToolType, RevitMCPTool(ForPrivateServer = true)]
    public class SetSheetNumberTool : ToolBase
    {
        public override string ToolName => "setSheetNumber";

        [McpServerTool(Name = "setSheetNumber", Title = "Set Sheet Number", ReadOnly = false)]
        [Description("Set sheet number for a Revit sheet to the given number.")]
        public Dictionary<string, object> SetSheetNumber(
            [Description("The sheet id")] long sheetId,
            [Description("The given sheet number")] string sheetNumber
            )
        {
            m_sheetId = sheetId;
            m_sheetNumber = sheetNumber;
            return ProcessRequest();
        }

        private long m_sheetId;
        private string m_sheetNumber;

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
                    transaction.Start("Set sheet number");
                    // If the setter rejects the value, for example a number another sheet already
                    // uses, Commit is skipped. Disposing the started transaction then rolls it
                    // back, and the outer catch reports the error.
                    sheet.SheetNumber = m_sheetNumber;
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

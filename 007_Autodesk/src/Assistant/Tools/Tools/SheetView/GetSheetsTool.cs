/*
 * Lists all sheets in the active document as a JSON string under 'Sheets'. Each entry holds the
 * sheet's id, name and sheet number, in the order the collector returns them. The tool method
 * takes no arguments, so Execute needs no stored state.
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
    public class GetSheetsTool : ToolBase
    {
        public override string ToolName => "getSheets";

        [McpServerTool(Name = "getSheets", Title = "Get All Revit Sheets", ReadOnly = true)]
        [Description("Get all Revit sheets.")]
        public Dictionary<string, object> GetSheets()
        {
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                Document doc = uiApp.ActiveUIDocument.Document;

                JArray sheetArray = new JArray();

                // Get the viewSheets
                FilteredElementCollector collector = new FilteredElementCollector(doc);
                // OfClass(ViewSheet) already limits the collection to sheets, and the cast below
                // still guards each element before SheetNumber is read.
                IList<Element> allSheets = collector.OfClass(typeof(ViewSheet)).ToElements();

                foreach (Element elem in allSheets)
                {
                    ViewSheet viewSheet = elem as ViewSheet;
                    if (viewSheet != null)
                    {
                        // Id is the element id's long value, which is the form RenameSheet,
                        // SetSheetNumber and GetSheetTitleBlockId take as input.
                        JObject sheetInfo = new JObject
                        {
                            { "Id", viewSheet.Id.Value },
                            { "Name", viewSheet.Name },
                            { "Number", viewSheet.SheetNumber }
                        };

                        sheetArray.Add(sheetInfo);
                    }
                }
                // A document without sheets yields the string '[]'.
                return new Dictionary<string, object>
                {
                    { "Sheets", JsonConvert.SerializeObject(sheetArray) }
                };
            }
            catch (Exception ex)
            {
                return HandleError($"An error occurred: {ex.Message}");
            }
        }
    }
}

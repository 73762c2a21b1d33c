/*
 * Creates a new Revit sheet from a title block and reports the new sheet's id. CreateSheet stores
 * the requested title-block id in a field and calls ProcessRequest. Execute reads that field, so
 * it depends on CreateSheet having run first. Execute picks the title block, falling back to the
 * document's default title-block type when the id does not name a FamilySymbol. It then creates
 * the sheet inside its own transaction and turns any failure into a HandleError result.
 */
using System.ComponentModel;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using ModelContextProtocol.Server;
using System;
using Autodesk.Assistant.Tools;
using System.Collections.Generic;

namespace Autodesk.Assistant.Tools.Tools.SheetView
{
    [McpServerToolType]
    [RevitMCPTool(ForPrivateServer = true)]
    public class CreateSheetTool: ToolBase
    {
        /// <summary>
        /// Title-block id from the last CreateSheet call. The default of -1 resolves to no element,
        /// so Execute falls back to the default title-block type.
        /// </summary>
        private long m_titleBlockId;

        public override string ToolName => "createSheet";

        [McpServerTool(Name = "createSheet", 
            Title = "Create Sheet", 
            ReadOnly = false)]
        [Description("Create a revit sheet using specific title block and return the sheet id.")]
        public Dictionary<string, object> CreateSheet(
            [Description("The title block id")] long titleBlockId = -1)
        {
            m_titleBlockId = titleBlockId;
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                var doc = uiApp.ActiveUIDocument.Document;

                var tbId = new ElementId(m_titleBlockId);
                var tb = doc.GetElement(tbId) as FamilySymbol;
                // Any id that does not resolve to a FamilySymbol, including the -1 default or a
                // non-title-block element, is replaced by the document's default family type for
                // the title-block category.
                if (tb == null)
                {
                    tbId = doc.GetDefaultFamilyTypeId(new ElementId(BuiltInCategory.OST_TitleBlocks));
                }

                if (tbId == null)
                {
                    throw new Exception("Invalid title block id!");
                }

                using (var tx = new Transaction(doc))
                {
                    tx.Start("Create Sheet");
                    // Any exception inside the transaction rolls it back and is rethrown with a
                    // 'Failed to create sheet' prefix. The outer catch then wraps it again as 'An
                    // error occurred: ...'.
                    try
                    {
                        var sheet = ViewSheet.Create(doc, tbId);
                        if (sheet == null)
                        {
                            throw new Exception("Failed to create new ViewSheet.");
                        }
                        tx.Commit();
                        // The result is built after Commit. The sheet id is returned as its string
                        // form under the key sheetId.
                        var result = new Dictionary<string, object>
                        {
                            { "sheetId", sheet.Id.ToString() }
                        };
                        return result;
                    }
                    catch (Exception ex)
                    {
                        tx.RollBack();
                        throw new Exception("Failed to create sheet: " + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                return HandleError("An error occurred: " + ex.Message);
            }
        }
    }
}

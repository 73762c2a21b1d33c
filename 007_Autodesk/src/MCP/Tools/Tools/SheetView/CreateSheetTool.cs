/*
 * Creates one new sheet using a given title block type, or the document's default title block type
 * when the id does not resolve to a FamilySymbol. CreateSheet stores the id and calls
 * ProcessRequest. Execute reads it, resolves the type and creates the sheet in one transaction,
 * returning the new sheet's id as a string.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelContextProtocol;
using ModelContextProtocol.Server;

namespace Autodesk.MCP.Tools.Tools.SheetView
{
    [McpServerToolType, RevitMCPTool(ForPrivateServer = true)]
    public class CreateSheetTool : ToolBase
    {
        /// <summary>
        /// Holds the requested title block id. The default of -1 becomes InvalidElementId,
        /// GetElement returns null for it, and Execute then falls back to the default title block
        /// type.
        /// </summary>
        private long m_titleBlockId;

        #region IRevitMCPMCPTool Members

        public override string ToolName => "create_sheet";

        [McpServerTool(Name = "create_sheet", Title = "Create Sheet", ReadOnly = false),
         Description("Creates a sheet using given title block. The new sheet's Id is returned. Example of a simple prompt to call the tool: Create a new sheet using the title block with Id 1007.")]
        public Dictionary<string, object> CreateSheet(
            [Description("Id of the title block to use.")] long titleBlockId = -1)
        {
            m_titleBlockId = titleBlockId;
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            var doc = uiApp.ActiveUIDocument.Document;

            var titleBlockIdTemp = new ElementId(m_titleBlockId);
            var titleBlock = doc.GetElement(titleBlockIdTemp) as FamilySymbol;

            // Any id that is missing, or that names an element other than a FamilySymbol, takes
            // this fallback. A wrong id therefore yields a sheet with the document's default title
            // block type instead of an error.
            if(titleBlock == null)
            {
                titleBlockIdTemp = doc.GetDefaultFamilyTypeId(new ElementId(BuiltInCategory.OST_TitleBlocks));
            }

            if (titleBlockIdTemp == null)
            {
                throw new McpException($"The title block Id {m_titleBlockId} is invalid.");
            }

            using (Transaction trans = new Transaction(doc))
            {
                trans.Start(Properties.Resources.Transaction_CreateSheet);

                try
                {
                    var sheet = ViewSheet.Create(doc, titleBlockIdTemp);

                    if (sheet == null)
                    {
                        throw new Exception("Failed to create new ViewSheet.");
                    }

                    trans.Commit();

                    return new Dictionary<string, object>() { { "sheetId", sheet.Id.ToString() } };
                }
                catch (Exception ex)
                {
                    // A null result from ViewSheet.Create also lands here; the transaction is
                    // rolled back and the message is wrapped in an McpException.
                    trans.RollBack();
                    throw new McpException("Failed to create sheet: " + ex.Message);
                }
            }
        }

        #endregion
    }
}

/*
 * Detaches the view template from one view in the active document. Execute resolves the id to a
 * View and throws McpException if it is not one. It then sets the view's ViewTemplateId to
 * InvalidElementId inside a transaction. Any exception during the change or the commit rolls the
 * transaction back and is rethrown as McpException carrying the original message.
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
    public class RemoveViewTemplateFromViewTool : ToolBase
    {
        public override string ToolName => "remove_view_template_from_view";

        [McpServerTool(
            Name = "remove_view_template_from_view",
            Title = "Remove View Template From View", 
            ReadOnly = false),
            Description("Removes view template from a view. Note: Use this tool only when user explicitly asks for removing the view template (when they use words like 'delete' or 'remove'), do not use this tool in any other case. Before calling this tool, you have to prompt the user for explicit confirmation that they actually want to proceed with the removal operation, then wait for that confirmation. If you don't get the confirmation, then you don't call this tool by any means. Example of a simple prompt to call the tool (after getting the user's confirmation): Remove view template from the view with Id 10021.")]
        public Dictionary<string, object> RemoveViewTemplateFromView(
            [Description("Id of the view to remove the view template from.")]
            long viewId)
        {
            m_viewId = viewId;
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            Document doc = uiApp.ActiveUIDocument.Document;
            var view = doc.GetElement(new ElementId(m_viewId)) as View;
            if (view == null)
            {
                throw new McpException($"The view Id {m_viewId} is invalid.");
            }
            using (Transaction trans = new Transaction(doc))
            {
                trans.Start(Properties.Resources.Transaction_RemoveViewTemplateFromView);
                try
                {
                    // Assigning InvalidElementId clears the view's link to its template; the
                    // template element itself is not deleted.
                    view.ViewTemplateId = ElementId.InvalidElementId;
                    trans.Commit();

                    return new Dictionary<string, object>
                    {
                        { "status", "Success" }
                    };
                }
                catch (System.Exception ex)
                {
                    // The transaction is rolled back explicitly before the error is converted, so
                    // the pending change is discarded and the caller sees an McpException instead
                    // of the underlying exception.
                    trans.RollBack();
                    throw new McpException("Failed to remove view template: " + ex.Message);
                }
            }
        }

        private long m_viewId;
    }
}

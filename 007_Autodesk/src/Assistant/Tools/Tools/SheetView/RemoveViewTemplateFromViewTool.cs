/*
 * Detaches the view template from one view by setting its ViewTemplateId to InvalidElementId
 * inside a named transaction. The tool method stores the view id for Execute. A view that has no
 * template goes through the same steps and still reports success.
 */
using ModelContextProtocol.Server;
using System.ComponentModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Autodesk.Assistant.Tools.Tools.SheetView
{
    [McpServerToolType, RevitMCPTool(ForPrivateServer = true)]
    public class RemoveViewTemplateFromViewTool : ToolBase
    {
        public override string ToolName => "removeViewTemplateFromView";
        
        [McpServerTool(Name = "removeViewTemplateFromView", Title = "Remove View Template From View", ReadOnly = false)]
        [Description("Remove view template from an existing view. Use this tool only when user explicitly asks for removing the view template (when they use words like 'delete' or 'remove'), do not use this tool in any other case. Before calling this tool, you have to prompt the user for explicit confirmation that they actually want to proceed with the removal operation, then wait for that confirmation. If you don't get the confirmation, then you don't call this tool by any means.")]
        public Dictionary<string, object> RemoveViewTemplateFromView(
            [Description("The ID of the view to remove the template from")] long viewId)
        {
            m_viewId = viewId;
            return ProcessRequest();
        }

        private long m_viewId;

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                Document doc = uiApp.ActiveUIDocument.Document;
                // Missing ids and elements that are not views both give null from the cast and
                // become an error.
                var view = doc.GetElement(new ElementId(m_viewId)) as Autodesk.Revit.DB.View;
                if (view == null)
                {
                    throw new Exception($"Invalid view id: {m_viewId}");
                }

                using (Transaction transaction = new Transaction(doc))
                {
                    // The transaction is named at Start rather than in the constructor, and that
                    // name labels the change in Revit's undo list.
                    transaction.Start("Remove View Template From View");
                    try
                    {
                        // Only the view's link to the template is cleared; the template element
                        // itself is not deleted.
                        view.ViewTemplateId = ElementId.InvalidElementId;
                        transaction.Commit();
                        
                        return new Dictionary<string, object>
                        {
                            { "status", "Success" }
                        };
                    }
                    catch (Exception ex)
                    {
                        // Rollback undoes the change before the error is wrapped, and the outer
                        // catch then returns it as an error result.
                        transaction.RollBack();
                        throw new Exception($"Failed to remove view template: {ex.Message}");
                    }
                }
            }
            catch (Exception ex)
            {
                return HandleError($"An error occurred: {ex.Message}");
            }
        }
    }
}

/*
 * Switches the Revit UI to the view with the given id. The tool method stores the id for Execute.
 * Execute resolves the element, rejects missing ids and templates, makes the view active and
 * returns its id, name and type.
 */
using ModelContextProtocol.Server;
using System.ComponentModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Autodesk.Assistant.Tools.Tools.SheetView
{
    [McpServerToolType, RevitMCPTool(ForPrivateServer = true)]
    public class OpenViewTool : ToolBase
    {
        public override string ToolName => "openView";

        [McpServerTool(Name = "openView", Title = "Open View", ReadOnly = true)]
        [Description("Opens a specific view in the Revit UI by its ElementId. Use getViews to find available view IDs.")]
        public Dictionary<string, object> OpenView(
            [Description("The ElementId of the view to open")] long viewId)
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

                // Get the view by ID
                Autodesk.Revit.DB.View targetView = doc.GetElement(new ElementId(m_viewId)) as Autodesk.Revit.DB.View;

                // Missing ids and elements that are not views both arrive here as null, and the
                // error is returned directly rather than thrown.
                if (targetView == null)
                {
                    return HandleError($"View with ID '{m_viewId}' not found.");
                }

                // Check if it's a template
                if (targetView.IsTemplate)
                {
                    // Templates cannot be shown as views, so they are rejected before the UI is
                    // touched.
                    return HandleError($"Cannot open view '{targetView.Name}' because it is a view template.");
                }

                // Set the active view to open it in the UI
                uiApp.ActiveUIDocument.ActiveView = targetView;

                // ActiveView is set without a transaction, which the Revit API requires, and the
                // model is not modified. The result echoes the opened view so the caller can
                // confirm which one is shown.
                var result = new Dictionary<string, object>
                {
                    { "status", "Success" },
                    { "message", $"Successfully opened view: {targetView.Name}" },
                    { "viewId", targetView.Id.Value },
                    { "viewName", targetView.Name },
                    { "viewType", targetView.ViewType.ToString() }
                };

                return result;
            }
            catch (Exception ex)
            {
                return HandleError($"An error occurred while opening the view: {ex.Message}");
            }
        }
    }
}

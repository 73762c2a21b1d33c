/*
 * Sets the view template of one existing, non-template view from an MCP tool call. The MCP-facing
 * method copies the two ids into fields and hands off to ProcessRequest, and Execute reads only
 * those fields, so they must be set before it runs. Execute checks that both ids resolve to views,
 * that the target is not a template and that the other one is. It then assigns the template inside
 * one transaction and returns a text summary, and every failure surfaces as an McpException.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.Json.Serialization;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelContextProtocol;
using ModelContextProtocol.Server;

namespace Autodesk.MCP.Tools.Tools.SheetView
{
    [McpServerToolType, RevitMCPTool(ForPrivateServer = true)]
    public class ApplyViewTemplateToViewTool : ToolBase
    {
        /// <summary>
        /// The two id fields carry the arguments from ApplyViewTemplateToView to Execute; a later
        /// call overwrites them.
        /// </summary>
        private long m_viewId;
        private long m_viewTemplateId;

        #region IRevitMCPTool Members

        public override string ToolName => "apply_view_template_to_view";

        [McpServerTool(Name = "apply_view_template_to_view", Title = "Apply View Template To View", ReadOnly = false),
         Description("Applies a view template to an existing view. Note: You can use get_views tool to find view Ids and get_all_view_templates to find available view template Ids. Example of a simple prompt to call the tool: Apply the view template with Id 1007 to the view with Id 10021.")]
        public Dictionary<string, object> ApplyViewTemplateToView(
            [Description("Id of the view to apply the template to.")] long viewId,
            [Description("Id of the view template to be applied.")] long viewTemplateId)
        {
            m_viewId = viewId;
            m_viewTemplateId = viewTemplateId;
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            var doc = uiApp.ActiveUIDocument.Document;

            // Get the target view
            var viewElement = doc.GetElement(new ElementId(m_viewId));
            // The pattern match rejects both a missing id (GetElement returns null) and an element
            // that is not a View, and both get the same "not found" message.
            if (!(viewElement is Autodesk.Revit.DB.View view))
            {
                throw new McpException($"View with Id {m_viewId} not found.");
            }

            // Check if target view is a template (cannot apply templates to templates)
            if (view.IsTemplate)
            {
                throw new McpException($"Cannot apply view template to another view template. Target view '{view.Name}' is itself a template.");
            }

            // Get the view template
            var templateElement = doc.GetElement(new ElementId(m_viewTemplateId));
            // The template id is resolved the same way, so a non-view element is also reported as
            // not found.
            if (!(templateElement is Autodesk.Revit.DB.View viewTemplate))
            {
                throw new McpException($"View template with Id {m_viewTemplateId} not found.");
            }

            // Validate that the element is actually a view template
            if (!viewTemplate.IsTemplate)
            {
                throw new McpException($"Provided Id {m_viewTemplateId} is not the Id of a view template.");
            }

            using (Transaction trans = new Transaction(doc, Properties.Resources.Transaction_ApplyViewTemplate))
            {
                trans.Start();

                try
                {
                    // Store original template info for feedback
                    string originalTemplateName = "None";
                    // The previous template's name is read before the assignment below replaces
                    // ViewTemplateId. InvalidElementId means the view had no template and is
                    // reported as "None". An id that resolves to no View, or to a view with a null
                    // name, gives "Unknown".
                    if (view.ViewTemplateId != ElementId.InvalidElementId)
                    {
                        var currentTemplate = doc.GetElement(view.ViewTemplateId) as Autodesk.Revit.DB.View;
                        originalTemplateName = currentTemplate?.Name ?? "Unknown";
                    }

                    // Apply the view template
                    view.ViewTemplateId = viewTemplate.Id;

                    // If Revit rejects the assignment above, for instance a template meant for a
                    // different view type, the setter throws before Commit and the catch rolls the
                    // transaction back.
                    trans.Commit();

                    // The summary is built after Commit, so the names and the template's Scale and
                    // DetailLevel are read from the committed state.
                    var result = $"Successfully applied view template '{viewTemplate.Name}' to view '{view.Name}'.\n" +
                                $"Previous template: {originalTemplateName}\n" +
                                $"View Type: {view.ViewType}\n" +
                                $"Template Scale: {viewTemplate.Scale}\n" +
                                $"Template Detail Level: {viewTemplate.DetailLevel}";

                    return new Dictionary<string, object> { { "titleBlockId", result } };
                }
                catch (Exception ex)
                {
                    // RollBack discards the partial change, and the rethrown message names both
                    // views so the failing pair can be identified.
                    trans.RollBack();
                    var errorMessage = $"Failed to apply view template '{viewTemplate.Name}' to view '{view.Name}': {ex.Message}";
                    throw new McpException(errorMessage);
                }
            }
        }

        #endregion
    }
}

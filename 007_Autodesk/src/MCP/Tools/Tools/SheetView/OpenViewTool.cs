/*
 * Makes a given view the active view in the Revit UI. Execute resolves the id to a View and throws
 * McpException, with guidance from StatusTracker, when the id is not a view. Otherwise it assigns
 * the view to ActiveUIDocument.ActiveView. Revit's argument, invalid-object and invalid-operation
 * exceptions raised by that assignment are converted into McpException carrying the view's name
 * and Revit's message. On success the view's id, name and type are returned.
 */
using System.Collections.Generic;
using System.ComponentModel;

using Autodesk.MCP.Tools.Properties;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using ApplicationException = Autodesk.Revit.Exceptions.ApplicationException;
using ArgumentException = Autodesk.Revit.Exceptions.ArgumentException;
using Autodesk.Revit.UI;

using ModelContextProtocol;
using ModelContextProtocol.Server;

namespace Autodesk.MCP.Tools.Tools.SheetView
{
    [McpServerToolType]
    [RevitMCPTool(ForPrivateServer = true, ForPublicServer = true)]
    public class OpenViewTool : ToolBase
    {
        public override string ToolName => "open_view";

        [McpServerTool(
            Name = "open_view",
            Title = "Open View", 
            ReadOnly = true),
            Description("Opens a view (sets it as the active view). Example of a simple prompt to call the tool: Open the view with Id 10021.")]
        public Dictionary<string, object> OpenView(
            [Description("Id of the view to open. Template views and browser views cannot be open.")] 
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
                throw new McpException($"View with Id '{m_viewId}' not found. " + StatusTracker.getViewInstructions());
            }
            try
            {
                // Set active view
                uiApp.ActiveUIDocument.ActiveView = view;
            }
            catch (ApplicationException aex)
                when (aex is ArgumentException || aex is InvalidObjectException || aex is Autodesk.Revit.Exceptions.InvalidOperationException)
            {
                throw new McpException($"Cannot open view '{view.Name}' id: {m_viewId}: {aex.Message}. " + StatusTracker.getViewInstructions());
            }
            // The returned fields are read from the resolved view, not taken from the input id.
            return new Dictionary<string, object>
            {
                { "outcome", "Successfully opened the view." },
                { "viewId", view.Id.Value},
                { "viewName", view.Name},
                { "viewType", view.ViewType.ToString()}
            };
        }

        private long m_viewId;
    }
}

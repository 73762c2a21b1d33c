/*
 * Zooms the active view onto the given elements, as an MCP tool. ShowElements rejects null or
 * empty input, stores the Ids in m_elementIds and calls ProcessRequest. Execute keeps the Ids that
 * exist in the document and grows one outline over the bounding boxes of those not hidden in the
 * active view. It then enlarges that outline and has the open UI view of the active view zoom to
 * it.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelContextProtocol;
using ModelContextProtocol.Server;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Autodesk.MCP.Tools.Tools.ElementOperations
{
    [McpServerToolType]
    [RevitMCPTool(ForPrivateServer = true, ForPublicServer = true)]
    public class ShowElementsTool : ToolBase
    {
        private long[] m_elementIds;

        /// <summary>
        /// The outline starts inverted, with min at +1e30 and max at -1e30, so the first AddPoint
        /// sets real bounds and IsEmpty stays true until a box is added.
        /// </summary>
        private const double HUGE_DOUBLE = 1.0e+30;
        /// <summary>
        /// Factor passed to Outline.Scale to pad the zoom rectangle so the elements do not touch
        /// the view edges.
        /// </summary>
        private const double PADDING_SCALE = 1.1;

        public override string ToolName => "zoom_to_elements";

        [McpServerTool(Name = "zoom_to_elements", Title = "Zoom to Elements", ReadOnly = true), Description(
            "Zoom in on or focus the current view on specific elements by their Ids. " +
            "Example of a prompt to call the tool: Zoom to elements with Ids 121, 122 and 123."
        )]
        public Dictionary<string, object> ShowElements(
            [Description("Ids of the elements to show.")] IList<long> elementIds)
        {
            if (elementIds == null || elementIds.Count == 0) throw new McpException("No elements to show.");
            m_elementIds = elementIds.ToArray();
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(Autodesk.Revit.UI.UIApplication uiApp)
        {
            if (uiApp.ActiveUIDocument == null) throw new McpException("No active document has been found.");
            Autodesk.Revit.DB.Document doc = uiApp.ActiveUIDocument.Document;
            List<ElementId> internalElementIds = m_elementIds.Select(id => new Autodesk.Revit.DB.ElementId(id))
                .Where(elementId => doc.GetElement(elementId) != null).ToList();
            if (internalElementIds.Count == 0) throw new McpException("None of the provided element Ids exist in the document.");
            Autodesk.Revit.DB.View activeView = doc.ActiveView;
            if (activeView == null) throw new McpException("Current view not found.");

            var outline = new Autodesk.Revit.DB.Outline(
                new XYZ(HUGE_DOUBLE, HUGE_DOUBLE, HUGE_DOUBLE),
                new XYZ(-HUGE_DOUBLE, -HUGE_DOUBLE, -HUGE_DOUBLE));

            Autodesk.Revit.UI.UIView currentView;
            foreach (var elementId in internalElementIds)
            {
                Element element = doc.GetElement(elementId);
                // Hidden elements and elements with no box in this view are skipped but still
                // counted in the outcome message, which reports every existing Id.
                if (!element.IsHidden(activeView))
                {
                    Autodesk.Revit.DB.BoundingBoxXYZ bounds = element.get_BoundingBox(activeView);
                    if (bounds != null)
                    {
                        outline.AddPoint(bounds.Min);
                        outline.AddPoint(bounds.Max);
                    }
                }
            }
            // Empty here means no existing element added a box, for example when all of them are
            // hidden in the active view.
            if (outline.IsEmpty) throw new McpException("No element(s) to show. None of the provided element Ids displays in the active view.");
            
            outline.Scale(PADDING_SCALE);
            // Zooming is done on a UIView, so the open UI view whose ViewId matches the active
            // view is looked up; if none is open, the call fails.
            currentView = uiApp.ActiveUIDocument.GetOpenUIViews().FirstOrDefault((UIView uv) => uv.ViewId == activeView.Id);
            if (currentView == null)
                throw new McpException("Cannot zoom - cannot find view to show element(s) in.");

            currentView.ZoomAndCenterRectangle(outline.MaximumPoint, outline.MinimumPoint);
            return new Dictionary<string, object> { { "outcome", $"Shown {internalElementIds.Count} element(s)." } };
        }
    }
}

/*
 * Replaces the current selection in the active Revit document with the given elements, as an MCP
 * tool. SelectElements rejects null or empty input, copies the Ids into m_elementIds and calls
 * ProcessRequest; Execute reads that field, drops Ids with no element in the document and selects
 * the rest.
 */
using ModelContextProtocol;
using ModelContextProtocol.Server;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Autodesk.MCP.Tools.Tools.ElementOperations
{
    [McpServerToolType]
    [RevitMCPTool(ForPrivateServer = true, ForPublicServer = true)]
    public class SelectElementsTool : ToolBase
    {
        private long[] m_elementIds;

        public override string ToolName => "select_elements";

        [McpServerTool(Name = "select_elements", Title = "Select Elements", ReadOnly = true), Description(
            "Selects elements by their Ids. " +
            "Example of a simple prompt to call the tool: Select elements with Ids 121, 122 and 123."
        )]
        public Dictionary<string, object> SelectElements(
            [Description("Ids of the elements to select.")] IList<long> elementIds)
        {
            if (elementIds == null || elementIds.Count == 0) throw new McpException("No elements to select.");
            m_elementIds = elementIds.ToArray();
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(Autodesk.Revit.UI.UIApplication uiApp)
        {
            Autodesk.Revit.DB.Document doc = uiApp.ActiveUIDocument.Document;
            // Unknown Ids are dropped silently: Ids 121, 122 and 999 with 999 missing select two
            // elements and report "Selected 2 element(s)."
            var internalElementIds = m_elementIds.Select(id => new Autodesk.Revit.DB.ElementId(id))
                .Where(elementId => doc.GetElement(elementId) != null).ToList();
            // The call fails only when every Id is unknown, and then the selection is left as it
            // was.
            if (internalElementIds.Count == 0) throw new McpException("None of the provided element Ids exist in the document.");

            uiApp.ActiveUIDocument.Selection.SetElementIds(internalElementIds);
            return new Dictionary<string, object> { { "outcome", $"Selected {internalElementIds.Count} element(s)." } };
        }
    }
}

/*
 * Replaces the current selection in the active document with the given elements. SelectElements
 * rejects a null or empty array, stores it and calls ProcessRequest, which leads to Execute.
 * Execute drops ids that have no element and selects the rest.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelContextProtocol.Server;

namespace Autodesk.Assistant.Tools.Tools.ElementOperations
{
    /// <summary>
    /// Tool that selects elements based on their IDs.
    /// </summary>
    [McpServerToolType]
    [RevitMCPTool(ForPrivateServer = true)]
    public class SelectElementsTool : ToolBase
    {
        public override string ToolName => "selectElements";

        private long[] m_elementIds;

        [McpServerTool(
            Name = "selectElements",
            Title = "Select Elements",
            ReadOnly = true)]
        [Description("Select elements by their IDs.")]
        public Dictionary<string, object> SelectElements([Description("The IDs of the elements to select")] long[] elementIds)
        {
            if (elementIds == null || elementIds.Length == 0)
            {
                return HandleError("Element IDs array cannot be null or empty.");
            }
            m_elementIds = elementIds;
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                Document doc = uiApp.ActiveUIDocument.Document;

                // Ids with no matching element are dropped without error. For input {5, 9} where
                // only 9 exists, the selection holds one element and the outcome reports one.
                List<ElementId> elementIds = m_elementIds
                    .Select(id => new ElementId(id))
                    .Where(elementId => doc.GetElement(elementId) != null)
                    .ToList();

                // An empty list means no id was found, and this is reported as an error instead of
                // clearing the selection.
                if (elementIds.Count == 0)
                {
                    return HandleError("None of the provided element IDs exist in the document.");
                }

                // SetElementIds replaces the whole selection rather than adding to it.
                uiApp.ActiveUIDocument.Selection.SetElementIds(elementIds);

                return new Dictionary<string, object>
                {
                    { "outcome", $"Selected {elementIds.Count} element(s)." }
                };
            }
            catch (Exception ex)
            {
                return HandleError("An error occurred: " + ex.Message);
            }
        }
    }
}

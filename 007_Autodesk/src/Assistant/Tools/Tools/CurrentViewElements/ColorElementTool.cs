/*
 * Lets a client override the projection line color of one element in the active view. ColorElement
 * checks the color, stores the id and color in fields and calls ProcessRequest. Execute later
 * reads those fields and applies the override inside a transaction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelContextProtocol.Server;

namespace Autodesk.Assistant.Tools.Tools.CurrentViewElements
{
    /// <summary>
    /// Tool that changes an element's color based on its ID.
    /// </summary>
    [McpServerToolType]
    [RevitMCPTool(ForPrivateServer = true)]
    public class ColorElementTool : ToolBase
    {
        public override string ToolName => "colorElement";

        /// <summary>
        /// ColorElement sets these fields and Execute reads them, so the two must run in that order
        /// for each request.
        /// </summary>
        private long m_elementId;
        private Autodesk.Revit.DB.Color m_color;

        [McpServerTool(
            Name = "colorElement",
            Title = "Color Element",
            ReadOnly = false)]
        [Description("Set a color for a Revit element in the active view.")]
        public Dictionary<string, object> ColorElement(
            [Description("The element's ID")] long elementId,
            [Description("The color to apply to the element")] Autodesk.Revit.DB.Color color)
        {
            if (color == null)
            {
                return HandleError("Color cannot be null.");
            }
            m_elementId = elementId;
            m_color = color;
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                Document doc = uiApp.ActiveUIDocument.Document;
                // An id with no element in the active document gives null, which leads to an error
                // result instead of an exception.
                Element element = doc.GetElement(new ElementId(m_elementId));

                if (element == null)
                {
                    return HandleError($"Element with ID {m_elementId} not found.");
                }

                using (Transaction transaction = new Transaction(doc, "Color Element"))
                {
                    transaction.Start();

                    try
                    {
                        // Only the projection line color is set, and the other settings keep their
                        // defaults. The override is stored on the active view, not on the element.
                        var ogs = new OverrideGraphicSettings();
                        ogs.SetProjectionLineColor(m_color);

                        doc.ActiveView.SetElementOverrides(element.Id, ogs);

                        transaction.Commit();
                    }
                    catch
                    {
                        // Rolling back discards the partial override. The outer catch then turns
                        // the new exception into an error result.
                        transaction.RollBack();
                        throw new Exception("Failed to color the element.");
                    }
                }

                return new Dictionary<string, object>
                {
                    {"outcome", $"Successfully applied color to element {m_elementId}." }
                };
            }
            catch (Exception ex)
            {
                return HandleError("An error occurred: " + ex.Message);
            }
        }
    }
}

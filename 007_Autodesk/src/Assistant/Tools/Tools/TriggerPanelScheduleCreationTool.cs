/*
 * Checks that a given element id refers to an element in the active document and reports
 * "Validated" when it does. The tool method stores the id in a field and calls ProcessRequest,
 * which runs Execute in the Revit API context. Execute opens no transaction and changes nothing in
 * the model.
 */
namespace Autodesk.Assistant.Tools.Tools
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;
    using ModelContextProtocol.Server;


    [McpServerToolType]
    public class TriggerPanelScheduleCreationTool : ToolBase
    {
        private long m_panelId;

        /// <summary>
        /// Tool name
        /// </summary>
        public override string ToolName => "triggerPanelScheduleCreation";

        [McpServerTool(Name = "triggerPanelScheduleCreation")]
        [Description("Triggers panel schedule creation for panels that have circuits but no schedules.")]
        public Dictionary<string, object> TriggerPanelScheduleCreation(
            [Description("The electrical panel element ID")] long panelId)
        {
            // Stored for Execute; no range or category check happens at this point.
            m_panelId = panelId;

            return ProcessRequest();
        }


        /// <summary>
        /// Execute the tool
        /// </summary>
        /// <param name="uiApp">Revit UIApplication</param>
        /// <returns>Dictionary containing execution result</returns>
        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                var doc = uiApp.ActiveUIDocument.Document;

                var panelId = new ElementId(m_panelId);
                // GetElement returns null for an id with no element, which becomes an error
                // result; any existing element passes, whatever its category.
                Element panel = doc.GetElement(panelId);
                if (panel == null)
                {
                    // Produces "An error occurred: Invalid panel id: 42" for a missing id 42.
                    throw new Exception($"Invalid panel id: {m_panelId}");
                }

                // The status reads "Validated" here, where the other tools report "Success".
                var result = new Dictionary<string, object>
                {
                    { "status", "Validated" }
                };

                return result;
            }
            catch (Exception ex)
            {
                return HandleError("An error occurred: " + ex.Message);
            }
        }
    }
}

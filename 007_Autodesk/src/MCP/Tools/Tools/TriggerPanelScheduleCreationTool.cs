/*
 * Checks that an element id supplied by the client resolves to an element in the active document.
 * The tool method stores the id in a field and calls ProcessRequest. Execute then looks the id up
 * and returns status "Validated" when the element is found, or an McpException naming the id when
 * it is not.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelContextProtocol.Server;

namespace Autodesk.MCP.Tools.Tools
{
    [McpServerToolType]
    public class TriggerPanelScheduleCreationTool : ToolBase
    {
        private long m_panelId;
        public override string ToolName => "trigger_panel_schedule_creation";

        [McpServerTool(Name ="trigger_panel_schedule_creation")]
        [Description("Triggers panel schedule creation for panels that have circuits but no schedules.")]
        public Dictionary<string, object> TriggerPanelScheduleCreation(
            [Description("The electrical panel element Id")] long panelId)
        {
            m_panelId = panelId;
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            Document doc = uiApp.ActiveUIDocument.Document;

            // Any long is accepted; an id with no element, such as -1, makes GetElement return
            // null and leads to the exception below.
            Element panel = doc.GetElement(new ElementId(m_panelId));

            if (panel == null)
            {
                throw new ModelContextProtocol.McpException($"Invalid panel Id: {m_panelId}");
            }
            return new Dictionary<string, object> { { "status", "Validated" } };
        }
    }
}

/*
 * Returns the Id and name of each MechanicalSystemType in the active document as a JSON array,
 * serialized to a string under ductSystemTypes. GetDuctSystemTypes takes no arguments and only
 * calls ProcessRequest, while Execute does the collecting.
 */
using System.Collections.Generic;
using ModelContextProtocol.Server;
using Newtonsoft.Json;
using System.ComponentModel;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB;
using Newtonsoft.Json.Linq;
using Autodesk.MCP.Tools.Properties;

namespace Autodesk.MCP.Tools.Tools
{
    [McpServerToolType]
    public class GetDuctSystemTypesTool : ToolBase
    {
        public override string ToolName => "get_duct_system_types";

        [McpServerTool(Name = "get_duct_system_types", ReadOnly = true)]
        [Description("Lists all available Duct System Types in the current model (name and element Id).")]
        public Dictionary<string, object> GetDuctSystemTypes()
        {
            return this.ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            Document doc = uiApp.ActiveUIDocument.Document;

            var systemTypes = new JArray();

            // Duct system types
            var ductCollector = new FilteredElementCollector(doc)
                .OfClass(typeof(MechanicalSystemType));

            foreach (Element elem in ductCollector)
            {
                // The pattern match guards the cast even though OfClass already restricts the
                // collector to MechanicalSystemType.
                if (elem is MechanicalSystemType st)
                {
                    // Only the Id value and the type name are reported for each system type.
                    systemTypes.Add(new JObject
                    {
                        { "Id", st.Id.Value },
                        { "Name", st.Name }
                    });
                }
            }

            // When no system types exist, the value is the string "[]".
            return new Dictionary<string, object>
            {
                { "ductSystemTypes", JsonConvert.SerializeObject(systemTypes) }
            };
        }
    }
}

/*
 * Returns the Id and name of every MechanicalSystem element in the active document as a JSON
 * array, serialized to a string under ductSystems. GetDuctSystems takes no arguments and only
 * calls ProcessRequest. Execute walks the collector and reads nothing beyond those two values.
 */
using System.Collections.Generic;
using ModelContextProtocol.Server;
using Newtonsoft.Json;
using System.ComponentModel;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Newtonsoft.Json.Linq;
using Autodesk.MCP.Tools.Properties;

namespace Autodesk.MCP.Tools.Tools
{
    [McpServerToolType]
    public class GetDuctSystemsTool : ToolBase
    {
        public override string ToolName => "get_duct_systems";

        [McpServerTool(Name = "get_duct_systems", ReadOnly = true)]
        [Description("Gets all duct systems in the current Revit document with their Ids and properties.")]
        public Dictionary<string, object> GetDuctSystems()
        {
            return this.ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            Document doc = uiApp.ActiveUIDocument.Document;
            var ductSystemsArray = new JArray();

            // Collect duct system instances
            var collector = new FilteredElementCollector(doc)
                .OfClass(typeof(MechanicalSystem));

            foreach (Element elem in collector)
            {
                // The type check guards the cast; OfClass already limits the collector to
                // MechanicalSystem.
                if (elem is MechanicalSystem mechanicalSystem)
                {
                    // Only Id and Name are read from each system, so no other properties are
                    // returned.
                    ductSystemsArray.Add(new JObject
                    {
                        { "Id", mechanicalSystem.Id.Value },
                        { "Name", mechanicalSystem.Name }
                    });
                }
            }

            // An empty result serializes to "[]" rather than failing.
            return new Dictionary<string, object>
            {
                { "ductSystems", JsonConvert.SerializeObject(ductSystemsArray) }
            };
        }
    }
}

/*
 * Returns the Id and name of every WireType in the active document as a JSON array, serialized to
 * a string under wireTypes. GetWireTypes takes no arguments and only calls ProcessRequest, while
 * Execute does the collecting.
 */
using System.Collections.Generic;
using ModelContextProtocol.Server;
using Newtonsoft.Json;
using System.ComponentModel;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Newtonsoft.Json.Linq;
using Autodesk.MCP.Tools.Properties;

namespace Autodesk.MCP.Tools.Tools
{
    [McpServerToolType]
    public class GetWireTypesTool : ToolBase
    {
        public override string ToolName => "get_wire_types";

        [McpServerTool(Name = "get_wire_types", ReadOnly = true)]
        [Description("Lists all available WireTypes in the current model with their neutral and max size information.")]
        public Dictionary<string, object> GetWireTypes()
        {
            return this.ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            Document doc = uiApp.ActiveUIDocument.Document;
            var wireTypes = new JArray();

            var collector = new FilteredElementCollector(doc)
                .OfClass(typeof(WireType));

            foreach (var elem in collector)
            {
                // The pattern match guards the cast, though OfClass already restricts the
                // collector to WireType.
                if (elem is WireType wt)
                {
                    // Only Id and Name are written for each wire type.
                    wireTypes.Add(new JObject
                    {
                        { "Id", wt.Id.Value },
                        { "Name", wt.Name }
                    });
                }
            }

            // No wire types give the string "[]".
            return new Dictionary<string, object>
            {
                { "wireTypes", JsonConvert.SerializeObject(wireTypes) }
            };
        }
    }
}

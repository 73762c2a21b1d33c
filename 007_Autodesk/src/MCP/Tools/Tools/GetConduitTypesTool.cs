/*
 * Returns the Id and name of every ConduitType in the active document as a JSON array, serialized
 * to a string under the conduitTypes key. GetConduitTypes takes no arguments and only calls
 * ProcessRequest, while Execute does the collecting.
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
    public class GetConduitTypesTool : ToolBase
    {
        public override string ToolName => "get_conduit_types";

        [McpServerTool(Name = "get_conduit_types", ReadOnly = true)]
        [Description("Lists all available ConduitTypes in the current model (name and element Id).")]
        public Dictionary<string, object> GetConduitTypes()
        {
            return this.ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            Document doc = uiApp.ActiveUIDocument.Document;
            var conduitTypes = new JArray();

            var collector = new FilteredElementCollector(doc)
                .OfClass(typeof(ConduitType));

            foreach (Element elem in collector)
            {
                // The pattern match guards the cast, although OfClass already limits the collector
                // to ConduitType.
                if (elem is ConduitType ct)
                {
                    conduitTypes.Add(new JObject
                    {
                        { "Id", ct.Id.Value },
                        { "Name", ct.Name }
                    });
                }
            }

            // A model with no conduit types yields the string "[]" rather than an error.
            return new Dictionary<string, object>
            {
                { "conduitTypes", JsonConvert.SerializeObject(conduitTypes) }
            };
        }
    }
}

/*
 * Returns the Id and name of every PipeType in the active document as a JSON array, serialized to
 * a string under pipeTypes. GetPipeTypes takes no arguments and only calls ProcessRequest, while
 * Execute does the collecting.
 */
using System.Collections.Generic;
using ModelContextProtocol.Server;
using Newtonsoft.Json;
using System.ComponentModel;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Newtonsoft.Json.Linq;
using Autodesk.MCP.Tools.Properties;

namespace Autodesk.MCP.Tools.Tools
{
    [McpServerToolType]
    public class GetPipeTypesTool : ToolBase
    {
        public override string ToolName => "get_pipe_types";

        [McpServerTool(Name = "get_pipe_types", ReadOnly = true)]
        [Description("Lists all available PipeTypes in the current model (name and element Id).")]
        public Dictionary<string, object> GetPipeTypes()
        {
            return this.ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            Document doc = uiApp.ActiveUIDocument.Document;
            var pipeTypes = new JArray();

            var collector = new FilteredElementCollector(doc)
                .OfClass(typeof(PipeType));

            foreach (Element elem in collector)
            {
                // The pattern match guards the cast, although OfClass already limits the collector
                // to PipeType.
                if (elem is PipeType pt)
                {
                    // Only the numeric Id and the type name are emitted for each pipe type.
                    pipeTypes.Add(new JObject
                    {
                        { "Id", pt.Id.Value },
                        { "Name", pt.Name }
                    });
                }
            }

            // A model without pipe types yields "[]".
            return new Dictionary<string, object>
            {
                { "pipeTypes", JsonConvert.SerializeObject(pipeTypes) }
            };
        }
    }
}

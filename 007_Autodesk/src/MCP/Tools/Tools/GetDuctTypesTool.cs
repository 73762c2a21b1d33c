/*
 * Returns the Id and name of every DuctType in the active document as a JSON array, serialized to
 * a string under ductTypes. GetDuctTypes takes no arguments and only calls ProcessRequest, while
 * Execute does the collecting.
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
    public class GetDuctTypesTool : ToolBase
    {
        public override string ToolName => "get_duct_types";

        [McpServerTool(Name = "get_duct_types", ReadOnly = true)]
        [Description("Lists all available DuctTypes in the current model (name and element Id).")]
        public Dictionary<string, object> GetDuctTypes()
        {
            return this.ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            Document doc = uiApp.ActiveUIDocument.Document;

            var ductTypes = new JArray();

            // Duct types
            var ductTypeCollector = new FilteredElementCollector(doc)
                .OfClass(typeof(DuctType));

            foreach (Element elem in ductTypeCollector)
            {
                // The pattern match guards the cast, though OfClass already restricts the
                // collector to DuctType.
                if (elem is DuctType dt)
                {
                    // The Id is emitted as its numeric value, which clients can pass back to tools
                    // that take element Ids.
                    ductTypes.Add(new JObject
                    {
                        { "Id", dt.Id.Value },
                        { "Name", dt.Name }
                    });
                }
            }

            // No duct types give the string "[]".
            return new Dictionary<string, object>
            {
                { "ductTypes", JsonConvert.SerializeObject(ductTypes) }
            };
        }
    }
}

/*
 * Reads the document's ProjectInformation element and returns its name, number, address and client
 * name as a single JSON object, serialized under projectInformation. GetProjectInformation takes
 * no arguments and only calls ProcessRequest, while Execute builds the object.
 */
using System.Collections.Generic;
using ModelContextProtocol.Server;
using Newtonsoft.Json;
using System.ComponentModel;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Newtonsoft.Json.Linq;
using Autodesk.MCP.Tools.Properties;

namespace Autodesk.MCP.Tools.Tools
{
    [McpServerToolType]
    public class GetProjectInformationTool : ToolBase
    {
        public override string ToolName => "get_project_information";

        [McpServerTool(Name = "get_project_information", ReadOnly = true)]
        [Description("Get comprehensive project information for documentation and management purposes.")]
        public Dictionary<string, object> GetProjectInformation()
        {
            return this.ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            Document doc = uiApp.ActiveUIDocument.Document;
            // Each document has one project information element, so no collector is needed.
            ProjectInfo projectInfo = doc.ProjectInformation;

            // The keys are fixed, and each value is whatever ProjectInfo reports when Execute
            // runs.
            var infoObject = new JObject
            {
                { "ProjectName", projectInfo.Name },
                { "ProjectNumber", projectInfo.Number },
                { "Address", projectInfo.Address },
                { "ClientName", projectInfo.ClientName }
            };

            // The object is returned as one serialized string rather than as nested JSON.
            return new Dictionary<string, object>
            {
                { "projectInformation", JsonConvert.SerializeObject(infoObject) }
            };
        }
    }
}

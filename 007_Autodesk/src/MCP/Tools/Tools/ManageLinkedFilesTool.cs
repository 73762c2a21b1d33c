/*
 * Lists the active document's Revit link types and CAD import instances in one JSON array for an
 * MCP client. The tool method only calls ProcessRequest, which runs Execute in the Revit API
 * context. Execute scans two element classes with separate collectors and appends one object per
 * element, holding a Type tag, the name and the numeric id. It returns the whole array as a single
 * JSON string under "links".
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelContextProtocol.Server;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.ComponentModel;

namespace Autodesk.MCP.Tools.Tools
{
    [McpServerToolType]
    public class ManageLinkedFilesTool : ToolBase
    {
        public override string ToolName => "manage_linked_files";

        [McpServerTool(Name = "manage_linked_files")]
        [Description("Get comprehensive information about all linked files in the project.")]
        public Dictionary<string, object> ManageLinkedFiles()
        {
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            Document doc = uiApp.ActiveUIDocument.Document;
            JArray linkedFiles = new JArray();

            // 收集所有 Revit 链接
            FilteredElementCollector linkCollector = new FilteredElementCollector(doc)
                .OfClass(typeof(RevitLinkType));
            foreach (Element elem in linkCollector)
            {
                // OfClass already limits the collector to RevitLinkType, so the type pattern
                // mainly supplies a typed variable for Name and Id.
                if (elem is RevitLinkType linkType)
                {
                    linkedFiles.Add(new JObject
                    {
                        { "Type", "Revit" },
                        { "Name", linkType.Name },
                        { "Id", linkType.Id.Value }
                    });
                }
            }

            // ✅ 收集所有 CAD 链接（ImportInstance）
            FilteredElementCollector importCollector = new FilteredElementCollector(doc)
                .OfClass(typeof(ImportInstance));
            // Entries here are per instance rather than per type, so a CAD file placed twice gives
            // two "CAD" entries with different ids.
            foreach (Element elem in importCollector)
            {
                if (elem is ImportInstance importInstance)
                {
                    linkedFiles.Add(new JObject
                    {
                        { "Type", "CAD" },
                        { "Name", importInstance.Name },
                        { "Id", importInstance.Id.Value }
                    });
                }
            }

            // The array is serialized to text, so the client reads "links" as a JSON string; a
            // document with no links gives "[]".
            return new Dictionary<string, object>
            {
                { "links", JsonConvert.SerializeObject(linkedFiles) }
            };
        }
    }
}

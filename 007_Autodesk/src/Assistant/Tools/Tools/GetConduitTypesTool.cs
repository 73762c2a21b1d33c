using System.ComponentModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.UI;
using ModelContextProtocol.Server;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Autodesk.Assistant.Tools.Tools
{
    /// <summary>
    /// Tool for getting conduit types in the document.
    /// </summary>
    [McpServerToolType]
    public class GetConduitTypesTool : ToolBase
    {
        public override string ToolName => "getConduitTypes";

        /// <summary>
        /// Gets all conduit types in the document.
        /// </summary>
        [McpServerTool(Name = "getConduitTypes", ReadOnly = true)]
        [Description("Lists all available ConduitTypes in the current model (name and element ID).")]
        public Dictionary<string, object> GetConduitTypes()
        {
            return ProcessRequest();
        }

        /// <summary>
        /// Executes the get conduit types operation in Revit.
        /// </summary>
        /// <param name="uiApp">The Revit UI application.</param>
        /// <returns>A dictionary containing the conduit types JSON string.</returns>
        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                Document doc = uiApp.ActiveUIDocument.Document;

                JArray conduitTypes = new JArray();
                FilteredElementCollector collector = new FilteredElementCollector(doc)
                    .OfClass(typeof(ConduitType));

                foreach (Element element in collector)
                {
                    if (element is ConduitType ct)
                    {
                        conduitTypes.Add(new JObject
                        {
                            { "Id", ct.Id.Value },
                            { "Name", ct.Name }
                        });
                    }
                }

                return new Dictionary<string, object>
                {
                    { "conduitTypes", JsonConvert.SerializeObject(conduitTypes) }
                };
            }
            catch (Exception ex)
            {
                return HandleError($"An error occurred: {ex.Message}");
            }
        }
    }
}

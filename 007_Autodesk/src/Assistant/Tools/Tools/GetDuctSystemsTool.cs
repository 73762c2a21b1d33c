using System.ComponentModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using ModelContextProtocol.Server;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Autodesk.Assistant.Tools.Tools
{
    /// <summary>
    /// Tool for getting all duct systems in the document.
    /// </summary>
    [McpServerToolType]
    public class GetDuctSystemsTool : ToolBase
    {
        /// <summary>
        /// Kept equal to the Name in the McpServerTool attribute below.
        /// </summary>
        public override string ToolName => "getDuctSystems";

        /// <summary>
        /// Gets all duct systems in the document.
        /// </summary>
        [McpServerTool(Name = "getDuctSystems", ReadOnly = true)]
        [Description("Gets all duct systems in the current Revit document with their IDs and properties.")]
        public Dictionary<string, object> GetDuctSystems()
        {
            return ProcessRequest();
        }

        /// <summary>
        /// Executes the get duct systems operation in Revit.
        /// </summary>
        /// <param name="uiApp">The Revit UI application.</param>
        /// <returns>A dictionary containing the duct systems JSON string.</returns>
        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                Document doc = uiApp.ActiveUIDocument.Document;

                // Each system is reported only as its id and name.
                JArray systems = new JArray();
                FilteredElementCollector collector = new FilteredElementCollector(doc)
                    .OfClass(typeof(MechanicalSystem));

                foreach (Element element in collector)
                {
                    // The type check guards the cast even though the collector is already limited
                    // to MechanicalSystem.
                    if (element is MechanicalSystem ms)
                    {
                        systems.Add(new JObject
                        {
                            { "Id", ms.Id.Value },
                            { "Name", ms.Name }
                        });
                    }
                }

                // Returned as serialised JSON text. A model with no duct systems gives "[]".
                return new Dictionary<string, object>
                {
                    { "ductSystems", JsonConvert.SerializeObject(systems) }
                };
            }
            catch (Exception ex)
            {
                return HandleError($"An error occurred: {ex.Message}");
            }
        }
    }
}

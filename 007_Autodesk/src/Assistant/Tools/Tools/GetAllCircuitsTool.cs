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
    /// Tool for getting all circuits in the document.
    /// </summary>
    [McpServerToolType]
    public class GetAllCircuitsTool : ToolBase
    {
        /// <summary>
        /// Kept equal to the Name in the McpServerTool attribute below.
        /// </summary>
        public override string ToolName => "getAllCircuits";

        /// <summary>
        /// Gets all circuits in the document.
        /// </summary>
        [McpServerTool(Name = "getAllCircuits", ReadOnly = true)]
        [Description("Gets all electrical circuits in the current Revit document with their IDs and properties.")]
        public Dictionary<string, object> GetAllCircuits()
        {
            return ProcessRequest();
        }

        /// <summary>
        /// Executes the get all circuits operation in Revit.
        /// </summary>
        /// <param name="uiApp">The Revit UI application.</param>
        /// <returns>A dictionary containing the circuits JSON string.</returns>
        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                Document doc = uiApp.ActiveUIDocument.Document;

                // Each circuit is reported only as its id and name.
                JArray circuits = new JArray();
                FilteredElementCollector collector = new FilteredElementCollector(doc)
                    .OfClass(typeof(ElectricalSystem));

                foreach (Element element in collector)
                {
                    // The type check guards the cast even though the collector is already limited
                    // to ElectricalSystem.
                    if (element is ElectricalSystem es)
                    {
                        circuits.Add(new JObject
                        {
                            { "Id", es.Id.Value },
                            { "Name", es.Name }
                        });
                    }
                }

                // The array is serialised to a string, so callers receive JSON text rather than a
                // nested object. An empty model gives "[]".
                return new Dictionary<string, object>
                {
                    { "circuits", JsonConvert.SerializeObject(circuits) }
                };
            }
            catch (Exception ex)
            {
                return HandleError($"An error occurred: {ex.Message}");
            }
        }
    }
}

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
    /// Tool for getting duct types in the document.
    /// </summary>
    [McpServerToolType]
    public class GetDuctTypesTool : ToolBase
    {
        /// <summary>
        /// Kept equal to the Name in the McpServerTool attribute below.
        /// </summary>
        public override string ToolName => "getDuctTypes";

        /// <summary>
        /// Gets all duct types in the document.
        /// </summary>
        [McpServerTool(Name = "getDuctTypes", ReadOnly = true)]
        [Description("Lists all available DuctTypes in the current model (name and element ID).")]
        public Dictionary<string, object> GetDuctTypes()
        {
            return ProcessRequest();
        }

        /// <summary>
        /// Executes the get duct types operation in Revit.
        /// </summary>
        /// <param name="uiApp">The Revit UI application.</param>
        /// <returns>A dictionary containing the duct types JSON string.</returns>
        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                Document doc = uiApp.ActiveUIDocument.Document;

                // Each type is reported only as its id and name.
                JArray ductTypes = new JArray();
                FilteredElementCollector collector = new FilteredElementCollector(doc)
                    .OfClass(typeof(DuctType));

                foreach (Element element in collector)
                {
                    // The type check guards the cast even though the collector is already limited
                    // to DuctType.
                    if (element is DuctType dt)
                    {
                        ductTypes.Add(new JObject
                        {
                            { "Id", dt.Id.Value },
                            { "Name", dt.Name }
                        });
                    }
                }

                // Returned as serialised JSON text. A model with no duct types gives "[]".
                return new Dictionary<string, object>
                {
                    { "ductTypes", JsonConvert.SerializeObject(ductTypes) }
                };
            }
            catch (Exception ex)
            {
                return HandleError($"An error occurred: {ex.Message}");
            }
        }
    }
}

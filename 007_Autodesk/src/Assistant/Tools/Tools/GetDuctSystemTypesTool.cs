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
    /// Tool for getting duct system types in the document.
    /// </summary>
    [McpServerToolType]
    public class GetDuctSystemTypesTool : ToolBase
    {
        /// <summary>
        /// Kept equal to the Name in the McpServerTool attribute below.
        /// </summary>
        public override string ToolName => "getDuctSystemTypes";

        /// <summary>
        /// Gets all duct system types in the document.
        /// </summary>
        [McpServerTool(Name = "getDuctSystemTypes", ReadOnly = true)]
        [Description("Lists all available Duct System Types in the current model (name and element ID).")]
        public Dictionary<string, object> GetDuctSystemTypes()
        {
            return ProcessRequest();
        }

        /// <summary>
        /// Executes the get duct system types operation in Revit.
        /// </summary>
        /// <param name="uiApp">The Revit UI application.</param>
        /// <returns>A dictionary containing the duct system types JSON string.</returns>
        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                Document doc = uiApp.ActiveUIDocument.Document;

                // Each type is reported only as its id and name.
                JArray types = new JArray();
                FilteredElementCollector collector = new FilteredElementCollector(doc)
                    .OfClass(typeof(MechanicalSystemType));

                foreach (Element element in collector)
                {
                    // The type check guards the cast even though the collector is already limited
                    // to MechanicalSystemType.
                    if (element is MechanicalSystemType st)
                    {
                        types.Add(new JObject
                        {
                            { "Id", st.Id.Value },
                            { "Name", st.Name }
                        });
                    }
                }

                // Returned as serialised JSON text. A model with no duct system types gives "[]".
                return new Dictionary<string, object>
                {
                    { "ductSystemTypes", JsonConvert.SerializeObject(types) }
                };
            }
            catch (Exception ex)
            {
                return HandleError($"An error occurred: {ex.Message}");
            }
        }
    }
}

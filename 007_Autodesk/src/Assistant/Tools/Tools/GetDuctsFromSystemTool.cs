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
    /// Tool for getting ducts from a specific duct system.
    /// </summary>
    [McpServerToolType]
    public class GetDuctsFromSystemTool : ToolBase
    {
        /// <summary>
        /// Set by the MCP call and read later in Execute.
        /// </summary>
        private long m_systemId;

        public override string ToolName => "getDuctsFromSystem";

        /// <summary>
        /// Gets all duct components from a duct system.
        /// </summary>
        /// <param name="systemId">The duct system id.</param>
        [McpServerTool(Name = "getDuctsFromSystem", ReadOnly = true)]
        [Description("Gets all duct components (ducts, fittings, and accessories) from a specific duct system by system ID.")]
        public Dictionary<string, object> GetDuctsFromSystem(
            [Description("The duct system id")]
            long systemId)
        {
            m_systemId = systemId;
            return ProcessRequest();
        }

        /// <summary>
        /// Executes the get ducts from system operation in Revit.
        /// </summary>
        /// <param name="uiApp">The Revit UI application.</param>
        /// <returns>A dictionary containing the ducts JSON string.</returns>
        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                Document doc = uiApp.ActiveUIDocument.Document;
                // An id that is missing, or that belongs to an element that is not a
                // MechanicalSystem, gives null and the same error.
                MechanicalSystem? system = doc.GetElement(new ElementId(m_systemId)) as MechanicalSystem;
                if (system == null)
                {
                    throw new Exception($"Invalid duct system id: {m_systemId}");
                }

                JArray ducts = new JArray();
                // DuctNetwork covers ducts, fittings and accessories in the system, in the order
                // Revit returns them.
                foreach (ElementId id in system.DuctNetwork)
                {
                    // An id with no element is still listed, with an empty name, so the count
                    // matches the network.
                    Element element = doc.GetElement(id);
                    ducts.Add(new JObject
                    {
                        { "Id", id.Value },
                        { "Name", element != null ? element.Name : string.Empty }
                    });
                }

                // Returned as JSON text. A system with no members gives "[]".
                return new Dictionary<string, object>
                {
                    { "ducts", JsonConvert.SerializeObject(ducts) }
                };
            }
            catch (Exception ex)
            {
                return HandleError($"An error occurred: {ex.Message}");
            }
        }
    }
}

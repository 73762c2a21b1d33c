/*
 * Lists the elements in one duct system's network by Id and name. GetDuctsFromSystem stores the
 * system Id in a field for Execute and then calls ProcessRequest. Execute resolves the Id, rejects
 * anything that is not a MechanicalSystem, and returns each network element serialized under
 * ducts.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using ModelContextProtocol;
using ModelContextProtocol.Server;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Autodesk.MCP.Tools.Properties;

namespace Autodesk.MCP.Tools.Tools
{
    [McpServerToolType]
    public class GetDuctsFromSystemTool : ToolBase
    {
        /// <summary>
        /// Raw numeric Id; Execute wraps it in an ElementId before the lookup.
        /// </summary>
        private long systemId;

        public override string ToolName => "get_ducts_from_system";

        [McpServerTool(Name = "get_ducts_from_system", ReadOnly = true)]
        [Description("Gets all duct components (ducts, fittings, and accessories) from a specific duct system by system Id.")]
        public Dictionary<string, object> GetDuctsFromSystem(
            [Description("The duct system Id")] long systemId)
        {
            this.systemId = systemId;
            return this.ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            var doc = uiApp.ActiveUIDocument.Document;

            // Fails when the Id is unknown or belongs to another kind of element, such as a duct
            // type Id, since GetElement then returns null or a non-system element.
            if (doc.GetElement(new ElementId(systemId)) is not MechanicalSystem mechanicalSystem)
            {
                throw new McpException($"Invalid duct system Id: {systemId}");
            }

            var ductNetwork = mechanicalSystem.DuctNetwork;

            var ducts = new JArray();
            // Each network member is reduced to its Id and then looked up again below.
            foreach (ElementId ductId in ductNetwork.Cast<Element>().Select(e => e.Id))
            {
                var duct = doc.GetElement(ductId);

                // A null lookup yields an empty name rather than an error.
                ducts.Add(new JObject
                {
                    { "Id", ductId.Value },
                    { "Name", duct != null ? duct.Name : string.Empty }
                });
            }

            return new Dictionary<string, object>
            {
                { "ducts", JsonConvert.SerializeObject(ducts) }
            };
        }
    }
}

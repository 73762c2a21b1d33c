/*
 * Lists every electrical circuit in the active document by Id and name, with no transaction.
 * Execute collects all ElectricalSystem elements and returns them as one serialised JSON array
 * string under the key "circuits". A document with no circuits gives "[]".
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.UI;
using ModelContextProtocol.Server;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.ComponentModel;

namespace Autodesk.MCP.Tools.Tools
{
  [McpServerToolType]
  public class GetAllCircuitsTool : ToolBase
  {
    public override string ToolName => "get_all_circuits";

    [McpServerTool(Name = "get_all_circuits", ReadOnly = true), Description("Gets all electrical circuits in the current Revit document with their Ids and properties.")]
    public Dictionary<string, object> GetAllCircuits()
    {
      return ProcessRequest();
    }

    public override Dictionary<string, object> Execute(UIApplication uiApp)
    {
      var doc = uiApp.ActiveUIDocument.Document;
      var circuitInfos = new JArray();

      var collector = new FilteredElementCollector(doc).OfClass(typeof(ElectricalSystem));
      foreach (var element in collector)
      {
        if (element is ElectricalSystem circuit)
        {
          // Ids are written as long values, so they can be passed straight back to tools that take
          // a long Id.
          circuitInfos.Add(new JObject
          {
            ["Id"] = circuit.Id.Value,
            ["Name"] = circuit.Name
          });
        }
      }

      return new Dictionary<string, object> { { "circuits", JsonConvert.SerializeObject(circuitInfos) } };
    }
  }
}

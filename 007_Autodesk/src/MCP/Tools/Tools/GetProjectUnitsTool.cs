/*
 * Returns the display unit that the active document uses for length, area, volume and angle, as a
 * JSON object serialized under projectUnits. GetProjectUnits takes no arguments and only calls
 * ProcessRequest, while Execute reads the document's unit settings.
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
    public class GetProjectUnitsTool : ToolBase
    {
        public override string ToolName => "get_project_units";

        [McpServerTool(Name = "get_project_units", ReadOnly = true)]
        [Description("Get comprehensive information about current project unit settings.")]
        public Dictionary<string, object> GetProjectUnits()
        {
            return this.ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            Document doc = uiApp.ActiveUIDocument.Document;
            // GetUnits returns the project unit settings, and each spec's FormatOptions gives the
            // unit used for display.
            Units units = doc.GetUnits();

            // Each value is the TypeId string of the unit's ForgeTypeId, an identifier rather than
            // a readable label.
            var unitsObject = new JObject
            {
                { "Length", units.GetFormatOptions(SpecTypeId.Length).GetUnitTypeId().TypeId },
                { "Area", units.GetFormatOptions(SpecTypeId.Area).GetUnitTypeId().TypeId },
                { "Volume", units.GetFormatOptions(SpecTypeId.Volume).GetUnitTypeId().TypeId },
                { "Angle", units.GetFormatOptions(SpecTypeId.Angle).GetUnitTypeId().TypeId }
            };

            return new Dictionary<string, object>
            {
                { "projectUnits", JsonConvert.SerializeObject(unitsObject) }
            };
        }
    }
}

/*
 * Reports which display unit the active document uses for length, area, volume and angle, as unit
 * type identifier strings in a JSON object. ProcessRequest runs Execute on the Revit API context.
 * Execute queries the document's Units once and reads the format options of each spec, modifying
 * nothing. Errors are returned through HandleError.
 */
namespace Autodesk.Assistant.Tools.Tools
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;
    using ModelContextProtocol.Server;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;


    [McpServerToolType]
    public class GetProjectUnitsTool : ToolBase
    {
        /// <summary>
        /// Tool name
        /// </summary>
        public override string ToolName => "getProjectUnits";

        /// <summary>
        /// Get the documents current units
        /// </summary>
        /// <returns>Dictionary with document units information</returns>
        [McpServerTool(Name = "getProjectUnits", ReadOnly = true)]
        [Description("Get comprehensive information about current project unit settings.")]
        public Dictionary<string, object> GetProjectUnits()
        {
            return ProcessRequest();
        }


        /// <summary>
        /// Execute the tool
        /// </summary>
        /// <param name="uiApp">Revit UIApplication</param>
        /// <returns>Dictionary containing execution result</returns>
        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                var doc = uiApp.ActiveUIDocument.Document;

                // Holds the document's unit settings; each spec below is looked up in it, so
                // adding a measurement means one more GetFormatOptions line with its SpecTypeId.
                Units units = doc.GetUnits();

                JObject resultObj = new JObject();
                // TypeId is the identifier string of the unit type, not a symbol or conversion
                // factor, so clients must compare it with unit identifiers rather than show it as
                // a label.
                resultObj.Add("Length", units.GetFormatOptions(SpecTypeId.Length).GetUnitTypeId().TypeId);
                resultObj.Add("Area", units.GetFormatOptions(SpecTypeId.Area).GetUnitTypeId().TypeId);
                resultObj.Add("Volume", units.GetFormatOptions(SpecTypeId.Volume).GetUnitTypeId().TypeId);
                resultObj.Add("Angle", units.GetFormatOptions(SpecTypeId.Angle).GetUnitTypeId().TypeId);
                JObject resultingJObject = resultObj;

                // As in the other read tools, the object is passed on as JSON text under
                // "projectUnits" and must be parsed again by the client.
                var result = new Dictionary<string, object>
                {
                    { "projectUnits", JsonConvert.SerializeObject(resultingJObject) }
                };

                return result;
            }
            catch (Exception ex)
            {
                // Any failure in the lookups becomes {"error":{"details":"An error occurred:
                // ..."}}.
                return HandleError("An error occurred: " + ex.Message);
            }
        }
    }
}

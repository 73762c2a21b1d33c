/*
 * Turns a raw number into the text that the active document's unit settings would display for one
 * of a few kinds of measurement. The tool method stores the value and unit name in fields. Execute
 * maps the name to a spec id, formats the value with the document's Units and returns it under
 * "formatted", or returns an error through HandleError.
 */
using System.ComponentModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelContextProtocol.Server;

namespace Autodesk.Assistant.Tools.Tools
{
    [McpServerToolType]
    public class FormatValueToProjectUnitsTool : ToolBase
    {
        double m_value;
        string m_unitType = string.Empty;

        public override string ToolName => "formatValueToProjectUnits";

        [McpServerTool(Name = "formatValueToProjectUnits", ReadOnly = true)]
        [Description("Format numeric values according to project unit settings.")]
        public Dictionary<string, object> FormatValueToProjectUnits(
            [Description("Numeric value to format")]
            double value,
            [Description("Unit type: Length, Area, Volume, Angle, Force, etc.")]
            string unitType)
        {
            m_value = value;
            m_unitType = unitType ?? string.Empty;
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                Document doc = uiApp.ActiveUIDocument.Document;

                Units units = doc.GetUnits();
                // Only "Length", "Area", "Volume", "Angle" and "Force" are recognised, in any
                // case. Any other text is formatted as a
                // length.
                ForgeTypeId specTypeId = MapSpec(m_unitType);
                FormatOptions options = units.GetFormatOptions(specTypeId);
                // UnitFormatUtils.Format expects the value in Revit's internal units, such as feet
                // for length, so a value of 1 with "Length" is shown as one foot in the project's
                // length format. Passing false requests the display form rather than the editing
                // form.
                string formatted = UnitFormatUtils.Format(units, specTypeId, m_value, false);

                return new Dictionary<string, object>
                {
                    { "formatted", formatted }
                };
            }
            catch (Exception ex)
            {
                return HandleError($"An error occurred: {ex.Message}");
            }
        }

        /// <summary>
        /// The name is lower-cased with the invariant culture before matching, so "AREA" maps to
        /// SpecTypeId.Area. The argument is never null here, because the tool method turns null
        /// into an empty string, which falls through to the Length default.
        /// </summary>
        private ForgeTypeId MapSpec(string unitType)
        {
            switch (unitType.ToLowerInvariant())
            {
                case "length":
                    return SpecTypeId.Length;
                case "area":
                    return SpecTypeId.Area;
                case "volume":
                    return SpecTypeId.Volume;
                case "angle":
                    return SpecTypeId.Angle;
                case "force":
                    return SpecTypeId.Force;
                default:
                    return SpecTypeId.Length;
            }
        }
    }
}

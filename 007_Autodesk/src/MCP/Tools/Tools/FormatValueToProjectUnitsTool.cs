/*
 * Formats a number as text using the active document's unit settings, with no transaction and no
 * changes to the model. FormatValueToProjectUnits stores the value and the unit name, with null
 * becoming empty, and Execute reads them. Execute maps the name to a spec type through MapSpec,
 * then asks UnitFormatUtils for the display string.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelContextProtocol.Server;
using System.Collections.Generic;
using System.ComponentModel;

namespace Autodesk.MCP.Tools.Tools
{
  [McpServerToolType]
  public class FormatValueToProjectUnitsTool : ToolBase
  {
    double m_value;
    string m_unitType;
    public override string ToolName => "format_value_to_project_units";

    [McpServerTool(Name = "format_value_to_project_units", ReadOnly = true), Description("Format numeric values according to project unit settings.")]
    public Dictionary<string, object> FormatValueToProjectUnits(
        [Description("Numeric value to format")] double value,
        [Description("Unit type: Length, Area, Volume, Angle, Force, etc.")] string unitType)
    {
      m_value = value;
      m_unitType = unitType ?? string.Empty;
      return ProcessRequest();
    }

    public override Dictionary<string, object> Execute(UIApplication uiApp)
    {
      var doc = uiApp.ActiveUIDocument.Document;
      var units = doc.GetUnits();
      // Unknown unit names fall back to Length.
      var specTypeId = MapSpec(m_unitType);

      var formatOptions = units.GetFormatOptions(specTypeId);
      // The value is taken in Revit internal units, e.g. feet for Length. The false argument asks
      // for display formatting rather than editing formatting. The result is returned as a string
      // under "formatted".
      var formattedValue = UnitFormatUtils.Format(units, specTypeId, m_value, false);

      return new Dictionary<string, object>
      {
        { "formatted", formattedValue }
      };
    }

    /// <summary>
    /// Length, Area, Volume, Angle and Force are recognised in any letter case; any other name maps
    /// to Length.
    /// </summary>
    private ForgeTypeId MapSpec(string unitType)
    {
      // A null name never reaches this point, because it was turned into an empty string, which
      // falls to Length.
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

/*
 * Sets the elevation of existing levels, chosen by name, in one transaction. The tool method
 * stores a name-to-elevation map in feet and calls ProcessRequest; Execute reads the map. Each
 * level it finds and changes is returned as a JSON string.
 */
using Autodesk.Revit.DB;
using ModelContextProtocol;
using ModelContextProtocol.Server;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.ComponentModel;
using Autodesk.Revit.UI;
using Autodesk.MCP.Tools.Properties;

namespace Autodesk.MCP.Tools.Tools.ProjectSetup;

[McpServerToolType]
[RevitMCPTool(ForPrivateServer = true)]
public class AdjustLevelElevationsTool : ToolBase
{
    private Dictionary<string, double> m_levelElevations;

    public override string ToolName => "adjust_level_elevations";

    [McpServerTool(
        Name = "adjust_level_elevations",
        Title = "Adjust Level Elevations",
        ReadOnly = false
    )]
    [Description("Changes elevation values of existing levels in the project. Note: Adjusting level elevations may result in errors and/or warnings in the model, and the user has to manage them. Example of a simple prompt to call the tool: Change the elevation of Level 1 to 5 feet and the elevation of Level 2 to 20 feet.")]
    public Dictionary<string, object> AdjustLevelElevations(
        [Description("Level names paired with their elevation values to apply, unit of the latter is foot.")]
        Dictionary<string, double> levelElevations)
    {
        // A null map becomes empty, so Execute commits an empty transaction and returns an empty
        // array.
        m_levelElevations = levelElevations ?? new Dictionary<string, double>();
        return ProcessRequest();
    }

    public override Dictionary<string, object> Execute(UIApplication uiApp)
    {
        var doc = uiApp.ActiveUIDocument.Document;
        var results = new JArray();

        using var t = new Transaction(doc, Properties.Resources.Transaction_AdjustLevelElevations);
        t.Start();
        try
        {
            foreach (var pair in m_levelElevations)
            {
                var level = FindLevelByName(doc, pair.Key);
                // A name that matches no level is passed over silently and does not appear in the
                // results, so callers can spot misses by comparing the names they sent.
                if (level != null)
                {
                    level.Elevation = pair.Value;
                    results.Add(new JObject
                    {
                        { "LevelId", level.Id.Value },
                        { "Name", level.Name },
                        { "Elevation", level.Elevation }
                    });
                }
            }
            t.Commit();
        }
        catch (Exception ex)
        {
            // One failing level rolls back the levels already changed in this call.
            t.RollBack();
            throw new McpException($"Failed to adjust level elevations: {ex.Message}");
        }

        return new Dictionary<string, object>
        {
            { "levels", JsonConvert.SerializeObject(results) }
        };
    }

    /// <summary>
    /// Case-insensitive exact match; when two levels differ only by case, the first one the
    /// collector returns is used.
    /// </summary>
    private Level FindLevelByName(Document doc, string name)
    {
        var collector = new FilteredElementCollector(doc).OfClass(typeof(Level));
        foreach (var elem in collector)
        {
            if (elem is Level level && string.Equals(level.Name, name, StringComparison.OrdinalIgnoreCase))
            {
                return level;
            }
        }
        return null;
    }
}

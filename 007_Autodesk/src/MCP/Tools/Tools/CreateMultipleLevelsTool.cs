/*
 * Creates or reuses a batch of levels in one transaction and can add a floor plan view for each.
 * CreateMultipleLevels stores the array, with null becoming empty, and Execute walks through it in
 * order. Execute matches each entry to an existing level by name, or else creates a new level, and
 * records its Id, name and elevation. The level search and the floor plan view-type search are
 * linear scans of the document. Any failure rolls back every level and view made in the batch.
 */
using Autodesk.MCP.Tools.Properties;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelContextProtocol;
using ModelContextProtocol.Server;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Autodesk.MCP.Tools.Tools
{
  /// <summary>
  /// One entry of the request. createFloorPlanView defaults to true when the caller leaves it out.
  /// </summary>
  public class LevelCreationInput
  {
    public string levelName { get; set; }
    public double elevation { get; set; }
    public bool createFloorPlanView { get; set; } = true;
  }

  [McpServerToolType]
  public class CreateMultipleLevelsTool : ToolBase
  {
    LevelCreationInput[] m_levels;
    public override string ToolName => "create_multiple_levels";

    [McpServerTool(Name = "create_multiple_levels"), Description("Create multiple building levels with automatic floor plan view creation.")]
    public Dictionary<string, object> CreateMultipleLevels([Description("Array of level data objects with 'levelName', 'elevation', and optional 'createFloorPlanView' properties")] LevelCreationInput[] levelData)
    {
      m_levels = levelData ?? Array.Empty<LevelCreationInput>();
      return ProcessRequest();
    }

    public override Dictionary<string, object> Execute(UIApplication uiApp)
    {
      var doc = uiApp.ActiveUIDocument.Document;
      var createdLevels = new JArray();

      using (var transaction = new Transaction(doc, Properties.Resources.Transaction_CreateMultipleLevels))
      {
        transaction.Start();

        try
        {
          foreach (var levelInfo in m_levels)
          {
            // A level found by name is reused as it is, so the elevation in the input is ignored
            // for it. A later entry with the same name matches the level that an earlier entry
            // created.
            var level = FindLevelByName(doc, levelInfo.levelName);
            if (level == null)
            {
              level = Level.Create(doc, levelInfo.elevation);
              // A blank name keeps the default name that Revit gave the new level.
              if (!string.IsNullOrWhiteSpace(levelInfo.levelName))
              {
                level.Name = levelInfo.levelName;
              }
            }

            // A view is also made for a reused level, so running the same input twice adds a
            // second floor plan for it.
            if (levelInfo.createFloorPlanView)
            {
              var viewFamilyType = FindViewFamilyType(doc, ViewFamily.FloorPlan);
              // If the document has no floor plan view type, the view is skipped without an error.
              if (viewFamilyType != null)
              {
                ViewPlan.Create(doc, viewFamilyType.Id, level.Id);
              }
            }

            // Name is read back from the level, so for a reused level it shows the existing
            // capitalisation, not the input's.
            createdLevels.Add(new JObject
            {
              ["Level Id"] = level.Id.Value,
              ["Name"] = level.Name,
              ["Elevation"] = level.Elevation
            });
          }

          transaction.Commit();
        }
        catch (Exception ex)
        {
          transaction.RollBack();
          throw new McpException("Failed to create multiple levels: " + ex.Message);
        }
      }

      // The result array is stored as one serialised JSON string, not as nested objects.
      return new Dictionary<string, object> { { "levels", JsonConvert.SerializeObject(createdLevels) } };
    }

    private Level FindLevelByName(Document doc, string name)
    {
      // A blank name never matches, so Execute always creates a new level for it.
      if (string.IsNullOrWhiteSpace(name))
      {
        return null;
      }

      var collector = new FilteredElementCollector(doc).OfClass(typeof(Level));
      foreach (var element in collector)
      {
        // The match ignores case and returns the first level found, e.g. "level 1" matches "Level
        // 1".
        if (element is Level level && string.Equals(level.Name, name, StringComparison.OrdinalIgnoreCase))
        {
          return level;
        }
      }

      return null;
    }

    /// <summary>
    /// Returns the first view type of the given family in collector order, or null if there is
    /// none.
    /// </summary>
    private ViewFamilyType FindViewFamilyType(Document doc, ViewFamily family)
    {
      var collector = new FilteredElementCollector(doc).OfClass(typeof(ViewFamilyType));
      foreach (var element in collector)
      {
        if (element is ViewFamilyType vft && vft.ViewFamily == family)
        {
          return vft;
        }
      }

      return null;
    }
  }
}

/*
 * Creates or reuses Revit levels from a batch of requests, optionally adds a floor plan view for
 * each, and returns a JSON summary. CreateMultipleLevels stores the array and calls
 * ProcessRequest. Execute handles every entry inside a single transaction, looking each up by name
 * before creating it, so the whole batch commits or rolls back together. The two private helpers
 * do the name lookup and pick the view family type.
 */
using ModelContextProtocol.Server;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UserInterfaceUtility.Framework;

namespace Autodesk.Assistant.Tools.Tools
{
    /// <summary>
    /// One level request; elevation is passed straight to Level.Create, so it is in internal units
    /// (feet).
    /// </summary>
    public class LevelCreationInput
    {
        public string levelName { get; set; }
        public double elevation { get; set; }
        /// <summary>
        /// Defaults to true when the property is left out of the input.
        /// </summary>
        public bool createFloorPlanView { get; set; } = true;
    }

    [McpServerToolType()]
    public class CreateMultipleLevelsTool : ToolBase
    {
        private LevelCreationInput[] m_levels;

        public override string ToolName => "createMultipleLevels";

        /// <summary>
        /// Create multiple building levels with automatic floor plan view creation.
        /// </summary>
        [McpServerTool(Name = "createMultipleLevels"), Description("Create multiple building levels with automatic floor plan view creation.")]
        public Dictionary<string, object> CreateMultipleLevels(
            [Description("Array of level data objects with 'levelName', 'elevation', and optional 'createFloorPlanView' properties")]LevelCreationInput[] levelData)
        {
            // Null input becomes an empty array, so Execute commits nothing and returns "[]" under
            // "levels".
            m_levels = levelData ?? Array.Empty<LevelCreationInput>();
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                Document doc = uiApp.ActiveUIDocument.Document;

                JArray results = new JArray();

                using (Transaction tx = new Transaction(doc, "Create Multiple Levels"))
                {
                    tx.Start();
                    try
                    {
                        // A null entry throws here, rolling back the whole batch.
                        foreach (var li in m_levels)
                        {
                            // The lookup also sees levels created earlier in this transaction, so
                            // a name repeated in the request reuses the first one.
                            Level existing = FindLevelByName(doc, li.levelName);
                            // A matched level is reused as is; its elevation is not changed to the
                            // requested value.
                            Level level = existing ?? Level.Create(doc, li.elevation);
                            // A blank name leaves whatever name Revit gives the new level.
                            if (existing == null && !string.IsNullOrWhiteSpace(li.levelName))
                            {
                                // Set name if newly created
                                level.Name = li.levelName;
                            }

                            // A plan view is created for reused levels as well as new ones.
                            if (li.createFloorPlanView)
                            {
                                // If no floor plan view family type exists, the view is skipped
                                // without error.
                                ViewFamilyType vft = FindViewFamilyType(doc, ViewFamily.FloorPlan);
                                if (vft != null)
                                {
                                    ViewPlan view = ViewPlan.Create(doc, vft.Id, level.Id);
                                }
                            }

                            // The reported elevation is the level's actual one, which differs from
                            // the request when an existing level was reused.
                            results.Add(new JObject
                            {
                                { "LevelId", level.Id.Value },
                                { "Name", level.Name },
                                { "Elevation", level.Elevation }
                            });
                        }

                        tx.Commit();
                    }
                    catch (Exception ex)
                    {
                        tx.RollBack();
                        throw new Exception($"Failed to create multiple levels: {ex.Message}");
                    }
                }

                // Results are serialized to a JSON string, so the caller receives text under
                // "levels", not a nested object.
                return new Dictionary<string, object>() { { "levels", JsonConvert.SerializeObject(results) } };
            }
            catch (Exception ex)
            {
                return HandleError("An error occurred: " + ex.Message);
            }
        }

        /// <summary>
        /// Case-insensitive match returning the first level found; a blank name returns null at
        /// once, so unnamed requests always create a new level.
        /// </summary>
        private Level FindLevelByName(Document doc, string name)
        {
            if (string.IsNullOrWhiteSpace(name)) return null;
            FilteredElementCollector collector = new FilteredElementCollector(doc).OfClass(typeof(Level));
            foreach (Element e in collector)
            {
                Level lvl = e as Level;
                if (lvl != null && string.Equals(lvl.Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    return lvl;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first view family type of the requested family in collector order, or null
        /// when there is none.
        /// </summary>
        private ViewFamilyType FindViewFamilyType(Document doc, ViewFamily family)
        {
            FilteredElementCollector collector = new FilteredElementCollector(doc).OfClass(typeof(ViewFamilyType));
            foreach (Element e in collector)
            {
                ViewFamilyType vft = e as ViewFamilyType;
                if (vft != null && vft.ViewFamily == family)
                {
                    return vft;
                }
            }
            return null;
        }
    }
}

/*
 * Creates one floor plan for each requested level name and reports success or failure per item
 * instead of stopping at the first error. Execute picks a floor-plan view family type once. For
 * each input it then opens its own transaction inside a TransactionGroup, so a failed level is
 * rolled back alone while the others stay. Assimilate merges the committed ones into one undo
 * entry. Up to five of the new plans are then requested to open in the UI, and the outcome
 * dictionary holds counts plus JSON strings for the successes and failures.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelContextProtocol;
using ModelContextProtocol.Server;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.ComponentModel;
using System.Linq;
using Autodesk.MCP.Tools.Tools.SheetView.Model;

namespace Autodesk.MCP.Tools.Tools.SheetView
{
    [McpServerToolType, RevitMCPTool(ForPrivateServer = true)]
    public class CreatePlanViewsTool : ToolBase
    {
        /// <summary>
        /// Caps how many created plans are passed to RequestViewChange; the sixth and later plans
        /// are still created but not opened.
        /// </summary>
        private static readonly short s_limitOfViewsToOpen = 5;
        /// <summary>
        /// Filled by CreatePlanViews and read only by Execute; each call replaces it.
        /// </summary>
        private PlanViewCreationData[] m_viewsCreationInput;

        #region IRevitMCPMCPTool Members

        public override string ToolName => "create_plan_views";

        [McpServerTool(Name = "create_plan_views", Title = "Create Plan Views", ReadOnly = false),
         Description("Creates floor plan views for specified levels. Created views Ids are returned. Note: Few of the created views are gonna be opened after creation." +
         "Example of a simple prompt to call the tool: Create floor plans for the levels named Level 7, Level 8 and Level 9, and name the plans Level 7 - generated, Level 8 - generated and Level 9 - generated, respectively.")]
        public Dictionary<string, object> CreatePlanViews(
            [Description("Data needed for the views creation.")] PlanViewCreationData[] viewsCreationInput)
        {
            m_viewsCreationInput = viewsCreationInput;
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            var createdViews = new List<string>();
            var failedCreations = new List<string>();
            var viewsToOpen = new List<ViewPlan>();

            var doc = uiApp.ActiveUIDocument.Document;

            // The first ViewFamilyType of the FloorPlan family is used for every plan; when the
            // model has several, which one is picked depends on collector order.
            var floorPlanVFT = new FilteredElementCollector(doc)
                .OfClass(typeof(ViewFamilyType))
                .Cast<ViewFamilyType>()
                .FirstOrDefault(vft => vft.ViewFamily == ViewFamily.FloorPlan);

            if (floorPlanVFT == null)
            {
                // This is thrown before the TransactionGroup starts, so nothing is created and no
                // partial outcome is returned.
                throw new McpException("No FloorPlan ViewFamilyType found.");
            }

            using (TransactionGroup tg = new TransactionGroup(doc, Properties.Resources.Transaction_CreatePlanViews))
            {
                tg.Start();

                foreach (var planViewCreationData in m_viewsCreationInput)
                {
                    using (Transaction trans = new Transaction(doc, string.Format(Properties.Resources.Transaction_CreatePlanViewForLevel, planViewCreationData.LevelName)))
                    {
                        trans.Start();
                        try
                        {
                            // Levels are matched by exact, case-sensitive name. When names are
                            // duplicated, the first level found wins, and the lookup is repeated
                            // for each input item.
                            var level = new FilteredElementCollector(doc)
                                .OfClass(typeof(Level))
                                .Cast<Level>()
                                .FirstOrDefault(l => l.Name == planViewCreationData.LevelName);

                            if (level == null)
                            {
                                // Thrown inside the try, so it is recorded as this item's failure
                                // rather than ending the whole run.
                                throw new Exception("Level not found.");
                            }

                            var successResult = new JObject();

                            var floorPlan = ViewPlan.Create(doc, floorPlanVFT.Id, level.Id);
                            successResult.Add("CreatedViewId", floorPlan.Id.ToString());

                            // Without a requested name the plan is named "Auto-Floor Plan - " plus
                            // the level name, and only this generated name is added to the success
                            // entry. View names must be unique in a Revit model, so a name already
                            // in use makes the Name setter throw, and this item's new plan is
                            // rolled back.
                            if (string.IsNullOrEmpty(planViewCreationData.PlanName))
                            {
                                var planName = $"Auto-Floor Plan - {level.Name}";
                                floorPlan.Name = planName;
                                successResult.Add("CreatedViewName", planName);
                            }
                            else
                            {
                                floorPlan.Name = planViewCreationData.PlanName;
                            }

                            // Plans are queued in input order, so the first five successful items
                            // are the ones opened. The add comes after naming, so a plan whose
                            // naming failed is never queued.
                            if(viewsToOpen.Count < s_limitOfViewsToOpen)
                            {
                                viewsToOpen.Add(floorPlan);
                            }

                            trans.Commit();
                            createdViews.Add(JsonConvert.SerializeObject(successResult));
                        }
                        catch (Exception ex)
                        {
                            // Rolling back removes the half-made plan; the failure entry records
                            // the level name and the exception text.
                            trans.RollBack();

                            var failResult = new JObject();
                            failResult.Add("LevelName", planViewCreationData.LevelName);
                            failResult.Add("Error", ex.Message);

                            failedCreations.Add(JsonConvert.SerializeObject(failResult));
                        }
                    }
                }

                // Assimilate merges all committed per-level transactions into a single undoable
                // step carrying the group's name.
                tg.Assimilate();
            }

            //reluctant to send big quantities of images over the websocket connection, so opening at max 5 views
            foreach (var plan in viewsToOpen)
            {
                // The requests are made after the group is closed, so only committed plans are
                // opened.
                uiApp.ActiveUIDocument.RequestViewChange(plan);
            }

            var outcome = new Dictionary<string, object>();
            // Example: 7 inputs with 6 created and 1 unknown level give "Created 6 of 7 views.
            // First 5 of them have been opened." The successes and failures keys appear only when
            // their lists are non-empty.
            outcome["outcome"] = $"Created {createdViews.Count} of {m_viewsCreationInput.Length} views. First {viewsToOpen.Count} of them have been opened.";
            if (createdViews.Any())
            {
                outcome["successes"] = createdViews;
            }
            if (failedCreations.Any())
            {
                outcome["failures"] = failedCreations;
            }

            return outcome;
        }

        #endregion
    }
}

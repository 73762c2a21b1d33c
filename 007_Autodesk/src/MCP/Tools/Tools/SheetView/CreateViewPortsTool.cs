/*
 * Places views on sheets as viewports, one per requested view and sheet pair, and reports success
 * or failure for each entry separately. Execute opens a TransactionGroup and gives each entry its
 * own transaction. That transaction validates the position, resolves the sheet and view and calls
 * Viewport.Create, so a failing entry is rolled back alone. Assimilate folds the committed entries
 * into one undo step. Up to five affected sheets are then requested to open, and the outcome holds
 * counts plus JSON strings per entry.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelContextProtocol;
using ModelContextProtocol.Server;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Linq;
using Autodesk.MCP.Tools.Tools.SheetView.Model;

namespace Autodesk.MCP.Tools.Tools.SheetView
{
    [McpServerToolType, RevitMCPTool(ForPrivateServer = true)]
    public class CreateViewPortsTool : ToolBase
    {
        /// <summary>
        /// Caps the number of RequestViewChange calls; entries beyond the cap are still placed, but
        /// their sheets are not opened.
        /// </summary>
        private static readonly short s_limitOfSheetsToOpen = 5;
        /// <summary>
        /// Filled by CreateViewPorts and read only by Execute; each call replaces it.
        /// </summary>
        private ViewPortCreationData[] m_viewportsCreationInput;

        #region IRevitMCPMCPTool Members

        public override string ToolName => "create_viewports";

        [McpServerTool(Name = "create_viewports", Title = "Create View Ports", ReadOnly = false),
         Description("Places views on sheets at given locations. Example of a simple prompt to call the tool: Place the view with Id 10022 on the sheet with Id 10021, place it at location (1.1, 0.5), and place the view with Id 10023 on the sheet with Id 10024, at location (0.9, 0.7).")]
        public Dictionary<string, object> CreateViewPorts(
            [Description("Data needed for the viewports creation.")] ViewPortCreationData[] viewportsCreationInput)
        {
            m_viewportsCreationInput = viewportsCreationInput;
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            var createdViewPorts = new List<string>();
            var failedCreations = new List<string>();
            var sheetsToOpen = new List<ViewSheet>();

            var doc = uiApp.ActiveUIDocument.Document;

            using (TransactionGroup tg = new TransactionGroup(doc, Properties.Resources.Transaction_CreateViewports))
            {
                tg.Start();

                foreach (var viewPortCreationData in m_viewportsCreationInput)
                {
                    using (Transaction trans = new Transaction(doc, string.Format(Properties.Resources.Transaction_CreateViewportOnSheet, viewPortCreationData.ViewId, viewPortCreationData.SheetId)))
                    {
                        trans.Start();
                        try
                        {
                            // ViewPosition must be exactly [X, Y] and becomes a sheet point with Z
                            // = 0. It is checked first, so a bad position fails the entry before
                            // any lookup.
                            if (viewPortCreationData.ViewPosition == null || viewPortCreationData.ViewPosition.Length != 2)
                            {
                                throw new ArgumentException("Invalid view position: the array must have exactly two elements representing X and Y coordinates.");
                            }
                            // The "as" cast turns both a missing id and a non-sheet element into
                            // null, which is reported as an invalid sheet id. The view below is
                            // resolved the same way.
                            var sheet = doc.GetElement(new ElementId(viewPortCreationData.SheetId)) as ViewSheet;
                            if (sheet == null)
                            {
                                throw new McpException($"The sheet Id {viewPortCreationData.SheetId} is invalid.");
                            }

                            var view = doc.GetElement(new ElementId(viewPortCreationData.ViewId)) as Autodesk.Revit.DB.View;
                            if (view == null)
                            {
                                throw new McpException($"The view Id {viewPortCreationData.ViewId} is invalid.");
                            }

                            // Viewport.Create throws when Revit cannot place the view on this
                            // sheet, for example when the view is already placed on a sheet. The
                            // catch records that as this entry's failure.
                            var createdPort = Viewport.Create(doc, sheet.Id, view.Id, new XYZ(viewPortCreationData.ViewPosition[0], viewPortCreationData.ViewPosition[1], 0));

                            var successResult = new JObject();
                            successResult.Add("SheetId", viewPortCreationData.SheetId);
                            successResult.Add("ViewId", viewPortCreationData.ViewId);
                            successResult.Add("CreatedViewportId", createdPort.Id.ToString());

                            // A sheet is added once per successful entry. A sheet that receives
                            // three viewports therefore takes three of the five slots and is
                            // requested three times.
                            if (sheetsToOpen.Count < s_limitOfSheetsToOpen)
                            {
                                sheetsToOpen.Add(sheet);
                            }

                            trans.Commit();
                            createdViewPorts.Add(JsonConvert.SerializeObject(successResult));
                        }
                        catch (Exception ex)
                        {
                            // Rollback discards anything this entry created; the failure entry
                            // keeps the requested ids and the exception text.
                            trans.RollBack();

                            var failResult = new JObject();
                            failResult.Add("SheetId", viewPortCreationData.SheetId);
                            failResult.Add("ViewId", viewPortCreationData.ViewId);
                            failResult.Add("Error", ex.Message);

                            failedCreations.Add(JsonConvert.SerializeObject(failResult));
                        }
                    }
                }

                // The committed entries merge into one undoable step, and failed entries left
                // nothing behind.
                tg.Assimilate();
            }

            //reluctant to send big quantities of images over the websocket connection, so opening at max 5 sheets
            foreach (var sheet in sheetsToOpen)
            {
                // The requests are issued after the group closes, so only sheets whose viewports
                // were committed are requested.
                uiApp.ActiveUIDocument.RequestViewChange(sheet);
            }

            var outcome = new Dictionary<string, object>();
            // Example: 4 entries with 3 placed, all on one sheet, give "Created 3 of 4 views.
            // First 3 of them have been opened." The successes and failures keys each appear only
            // when their lists are non-empty.
            outcome["outcome"] = $"Created {createdViewPorts.Count} of {m_viewportsCreationInput.Length} views. First {sheetsToOpen.Count} of them have been opened.";
            if (createdViewPorts.Any())
            {
                outcome["successes"] = createdViewPorts;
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

/*
 * Answers a read-only MCP request with the views placed on each of several sheets. The tool method
 * stores the requested sheet ids in a field and calls the inherited ProcessRequest. Execute
 * resolves each id against the active document, and for each sheet found,
 * GetPlacedViewsForSingleSheet walks its viewports and records the viewport id, view id, view name
 * and view type. Ids that do not resolve to a ViewSheet go into a separate failures list instead
 * of stopping the loop. A set shared across all sheets counts distinct views, so a view placed on
 * two sheets is counted once.
 */
using System.Collections.Generic;
using System.ComponentModel;

using Autodesk.MCP.Tools.Properties;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using ModelContextProtocol.Server;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Autodesk.MCP.Tools.Tools.SheetView
{
    [McpServerToolType]
    [RevitMCPTool(ForPrivateServer = true)]
    public class GetAllPlacedViewsForSheetsTool : ToolBase
    {
        public override string ToolName => "get_all_placed_views_for_sheets";

        [McpServerTool(
            Name = "get_all_placed_views_for_sheets",
            Title = "Get All Placed Views for Sheets",
            ReadOnly = true),
            Description("Gets all views that are placed on given sheets, each view in form of viewport Id, view Id, view name and view type. Example of a simple prompt to call the tool: List me all views placed on the sheets with Ids 10021, 10022 and 10023.")]
        public Dictionary<string, object> GetAllPlacedViewsForASheet(
            [Description("Ids of the sheets to get the views for.")] long[] sheetIds)
        {
            // Execute reads this field, so it is assigned before ProcessRequest is called.
            _sheetIds = sheetIds;
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            List<string> retrievedViews = [];
            // This set is shared with GetPlacedViewsForSingleSheet across every sheet, and being a
            // HashSet it keeps the count distinct: a view placed on sheets 10021 and 10022 adds 1,
            // not 2.
            HashSet<long> uniqueRetrievedViewIds = [];
            List<string> failures = [];
            Document doc = uiApp.ActiveUIDocument.Document;
            foreach (var sheetId in _sheetIds)
            {
                // An id of a missing element and an id of an element that is not a sheet, such as
                // a plain view, both land here; the sheet is reported as a failure and the loop
                // moves on to the next id.
                if (doc.GetElement(new ElementId(sheetId)) is not ViewSheet sheet)
                {
                    var sheetResult = new JObject();
                    sheetResult.Add("SheetId", sheetId);
                    sheetResult.Add("ErrorMessage", "Sheet not found.");
                    failures.Add(JsonConvert.SerializeObject(sheetResult));
                    continue;
                }

                var sheetResultSuccess = new JObject();
                sheetResultSuccess.Add("SheetId", sheet.Id.Value);
                // The placed views come back already serialized as a JSON string, so the sheet
                // object holds a string value rather than a nested array.
                sheetResultSuccess.Add("PlacedViews", GetPlacedViewsForSingleSheet(doc, sheet, uniqueRetrievedViewIds));
                retrievedViews.Add(JsonConvert.SerializeObject(sheetResultSuccess));
            }

            // The outcome counts successes against the number of requested ids: for ids 10021,
            // 10022 and 99999 where only the last is unknown, it reads 2 of 3.
            var dict = new Dictionary<string, object>
            {
                ["outcome"] = $"Getting placed views succeeded for {retrievedViews.Count} of {_sheetIds.Length} sheets."
            };
            // The keys for the successful and failed lists are added only when those lists are
            // non-empty, so a caller must treat each of them as optional.
            if (retrievedViews.Count > 0)
            {
                dict["retrievedViews"] = retrievedViews;
                dict["uniqueRetrievedViewsCount"] = uniqueRetrievedViewIds.Count;
            }
            if (failures.Count > 0)
            {
                dict["failures"] = failures;
            }
            return dict;
        }

        private string GetPlacedViewsForSingleSheet(Document doc, ViewSheet sheet, HashSet<long> uniqueRetrievedViewIds)
        {
            JArray views = new JArray();
            var viewportIds = sheet.GetAllViewports();
            foreach (var viewportId in viewportIds)
            {
                // Viewport ids that do not resolve to a Viewport element are skipped silently and
                // reach neither the result nor the unique count.
                if (doc.GetElement(viewportId) is not Viewport viewport)
                {
                    continue;
                }
                var view = doc.GetElement(viewport.ViewId) as View;
                var getAllPlacedViewsForSheetsToolResult = new JObject();
                getAllPlacedViewsForSheetsToolResult.Add("ViewportId", viewport.Id.Value);
                getAllPlacedViewsForSheetsToolResult.Add("ViewId", view.Id.Value);
                getAllPlacedViewsForSheetsToolResult.Add("ViewName", view != null ? view.Name : string.Empty);
                getAllPlacedViewsForSheetsToolResult.Add("ViewType", view != null ? view.ViewType.ToString() : string.Empty);
                views.Add(getAllPlacedViewsForSheetsToolResult);
                uniqueRetrievedViewIds.Add(view.Id.Value);
            }
            return JsonConvert.SerializeObject(views);
        }

        private long[] _sheetIds;
    }
}

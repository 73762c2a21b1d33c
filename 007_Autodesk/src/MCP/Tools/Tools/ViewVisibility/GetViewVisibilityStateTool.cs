/*
 * Reports, for each requested view, its identity, detail level and view-template control, plus
 * whichever optional checks the caller asked for: the hidden state of named categories or element
 * ids, a scan of all categories (optionally with subcategories) for hidden ones, and a scan of all
 * elements for hidden ones. The public tool method only copies its arguments into instance fields
 * and calls ProcessRequest. Execute later reads those fields to resolve the document and views,
 * and builds one report per view through BuildViewReport. BuildViewReport calls the Append*
 * helpers, each of which adds its own keys to the shared report dictionary. Nothing is modified in
 * the document.
 */
using System.ComponentModel;
using ModelContextProtocol;
using ModelContextProtocol.Server;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.MCP.Tools.Tools.ViewVisibility.Support;

namespace Autodesk.MCP.Tools.Tools.ViewVisibility
{
    [McpServerToolType]
    [RevitMCPTool(ForPrivateServer = true)]
    public class GetViewVisibilityStateTool : ToolBase
    {
        /// <summary>
        /// Request parameters that carry the arguments from GetViewVisibilityState to Execute and
        /// the report builders; they hold the values of the most recent call.
        /// </summary>
        private BuiltInCategory[]? m_categories;
        private bool m_includeAllHiddenCategories;
        private bool m_includeSubcategories;
        private bool m_includeAllHiddenElements;
        private long[]? m_elementIds;
        private long[]? m_viewIds;

        public override string ToolName => "get_view_visibility_state";

        [McpServerTool(Name = "get_view_visibility_state", Title = "Get View Visibility State", ReadOnly = true), Description("Returns the current visibility state of categories, elements, and view templates in the given views, including the current detail level. Example of a simple prompt to call the tool: List all hidden categories and any hidden elements in views 12345 and 12346.")]
        public Dictionary<string, object> GetViewVisibilityState(
            [Description("Target view Ids. Use get_views to discover view Ids; the active view is marked in its output.")] long[] viewIds,
            [Description("(optional) Categories to check visibility for; returns visibility state for each. If null, no per-category check is performed.")] BuiltInCategory[]? categories = null,
            [Description("(optional) If true, scans all categories in the document and reports those that are hidden in the view. Default is false.")] bool includeAllHiddenCategories = false,
            [Description("(optional) If true, the includeAllHiddenCategories scan also covers subcategories. Default is false.")] bool includeSubcategories = false,
            [Description("(optional) If true, scans all elements in the document and reports those hidden in the view. Result is capped at 1000 elements per view. Default is false.")] bool includeAllHiddenElements = false,
            [Description("(optional) Element Ids to check individual visibility for. If null, no per-element check is performed.")] long[]? elementIds = null)
        {
            // Every field is overwritten, including with null or false, so values from an earlier
            // call on the same instance do not carry into this one.
            m_categories = categories;
            m_includeAllHiddenCategories = includeAllHiddenCategories;
            m_includeSubcategories = includeSubcategories;
            m_includeAllHiddenElements = includeAllHiddenElements;
            m_elementIds = elementIds;
            m_viewIds = viewIds;

            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            Document? doc = uiApp.ActiveUIDocument?.Document;
            if (doc == null)
                throw new McpException("No active document has been found.");

            // One report is built per view returned by the helper, in the helper's order, and all
            // reports go under the single "views" key.
            List<View> views = ViewVisibilityToolHelpers.ResolveTargetViews(doc, m_viewIds);

            Dictionary<string, object>[] viewResults = views
                .Select(v => BuildViewReport(doc, v))
                .ToArray();

            return new Dictionary<string, object>
            {
                ["views"] = viewResults
            };
        }

        /// <summary>
        /// The four identity keys are always present, while each optional section adds keys only
        /// when requested. For example, categories=[OST_Walls] with includeAllHiddenElements=true
        /// yields requestedCategoryStates, hiddenElements and hiddenElementsCount, but no
        /// hiddenCategories or elementStates keys.
        /// </summary>
        private Dictionary<string, object> BuildViewReport(Document doc, View view)
        {
            Dictionary<string, object> report = new Dictionary<string, object>
            {
                ["viewId"] = view.Id.Value,
                ["viewName"] = view.Name,
                ["viewType"] = view.ViewType.ToString(),
                ["detailLevel"] = view.DetailLevel.ToString()
            };

            AppendTemplateInfo(doc, view, report);

            // An empty array is treated the same as null, so no requestedCategoryStates key is
            // written for it.
            if (m_categories != null && m_categories.Length > 0)
                AppendRequestedCategoryStates(doc, view, report);

            if (m_includeAllHiddenCategories)
                AppendAllHiddenCategories(doc, view, report);

            if (m_elementIds != null && m_elementIds.Length > 0)
                AppendElementStates(doc, view, report);

            if (m_includeAllHiddenElements)
                AppendAllHiddenElements(doc, view, report);

            return report;
        }

        /// <summary>
        /// When the helper returns no template guard, the report gets no viewTemplate key at all
        /// rather than an empty entry.
        /// </summary>
        private static void AppendTemplateInfo(Document doc, View view, Dictionary<string, object> report)
        {
            ViewVisibilityToolHelpers.ViewTemplateGuard? guard = ViewVisibilityToolHelpers.GetTemplateGuard(doc, view);
            if (guard == null)
                return;

            // Each flag is true when the matching helper returns a guard, which reports whether
            // the template governs category visibility or detail level.
            bool controlsCategoryVisibility = ViewVisibilityToolHelpers.GetCategoryVisibilityGuard(doc, view) != null;
            bool controlsDetailLevel = ViewVisibilityToolHelpers.GetDetailLevelGuard(doc, view) != null;

            report["viewTemplate"] = new Dictionary<string, object>
            {
                ["templateId"] = guard.TemplateId,
                ["templateName"] = guard.TemplateName,
                ["controlsCategoryVisibility"] = controlsCategoryVisibility,
                ["controlsDetailLevel"] = controlsDetailLevel
            };
        }

        private void AppendRequestedCategoryStates(Document doc, View view, Dictionary<string, object> report)
        {
            List<Dictionary<string, object>> states = new List<Dictionary<string, object>>();

            // Requested categories that the document does not resolve are left out, so the result
            // can be shorter than the request; a category requested twice is reported twice.
            foreach (BuiltInCategory bic in m_categories!)
            {
                Category? category = Category.GetCategory(doc, bic);
                if (category == null)
                    continue;

                bool hidden;
                // A category for which the view refuses the hidden-state query is also dropped
                // silently, with no error entry.
                try { hidden = view.GetCategoryHidden(category.Id); }
                catch { continue; }

                states.Add(new Dictionary<string, object>
                {
                    ["category"] = bic.ToString(),
                    ["isHidden"] = hidden
                });
            }

            report["requestedCategoryStates"] = states.ToArray();
        }

        /// <summary>
        /// Walks every top-level category of the document and keeps only the hidden ones, together
        /// with a count of how many categories were actually queried.
        /// </summary>
        private void AppendAllHiddenCategories(Document doc, View view, Dictionary<string, object> report)
        {
            List<Dictionary<string, object>> hidden = new List<Dictionary<string, object>>();
            int totalChecked = 0;

            foreach (Category category in doc.Settings.Categories)
            {
                CheckAndRecordIfHidden(view, category, hidden, ref totalChecked);

                // Subcategories are visited only when the caller asked for them, and they share
                // the same hidden list and counter as their parents.
                if (m_includeSubcategories && category.SubCategories != null)
                {
                    foreach (Category subcategory in category.SubCategories)
                        CheckAndRecordIfHidden(view, subcategory, hidden, ref totalChecked);
                }
            }

            report["hiddenCategories"] = hidden.ToArray();
            report["hiddenCategoriesCount"] = hidden.Count;
            // The checked count can be smaller than the number of categories visited, because
            // unnamed categories and failed queries are not counted.
            report["totalCategoriesCheckedCount"] = totalChecked;
        }

        /// <summary>
        /// Skips null or blank-named categories without counting them, and counts a category only
        /// after its hidden query succeeds. A hidden category is recorded with its display name
        /// and, where one exists, its built-in enum name.
        /// </summary>
        private static void CheckAndRecordIfHidden(View view, Category category, List<Dictionary<string, object>> hiddenList, ref int totalChecked)
        {
            if (category == null || string.IsNullOrWhiteSpace(category.Name))
                return;

            bool hidden;
            try
            {
                hidden = view.GetCategoryHidden(category.Id);
                totalChecked++;
            }
            catch
            {
                return;
            }

            if (!hidden)
                return;

            hiddenList.Add(new Dictionary<string, object>
            {
                ["name"] = category.Name,
                ["bicName"] = TryGetBicName(category)
            });
        }

        /// <summary>
        /// Ids that do not resolve to an element in the document are skipped, so only existing
        /// elements appear in elementStates.
        /// </summary>
        private void AppendElementStates(Document doc, View view, Dictionary<string, object> report)
        {
            List<Dictionary<string, object>> states = new List<Dictionary<string, object>>();

            foreach (long elementId in m_elementIds!)
            {
                Element? element = doc.GetElement(new ElementId(elementId));
                if (element == null)
                    continue;

                states.Add(new Dictionary<string, object>
                {
                    ["elementId"] = elementId,
                    ["isHidden"] = element.IsHidden(view)
                });
            }

            report["elementStates"] = states.ToArray();
        }

        private static void AppendAllHiddenElements(Document doc, View view, Dictionary<string, object> report)
        {
            List<Dictionary<string, object>> hidden = new List<Dictionary<string, object>>();

            // Scans every non-type element in the whole document, not just those placed in the
            // view, so the cost grows with model size.
            IEnumerable<Element> candidates = new FilteredElementCollector(doc).WhereElementIsNotElementType();
            foreach (Element element in candidates)
            {
                bool isHidden;
                // Elements whose hidden state cannot be queried for this view are skipped instead
                // of ending the scan.
                try { isHidden = element.IsHidden(view); }
                catch { continue; }

                if (!isHidden)
                    continue;

                hidden.Add(new Dictionary<string, object>
                {
                    ["elementId"] = element.Id.Value,
                    ["category"] = element.Category?.Name ?? string.Empty
                });

                // Stops the scan at 1000 recorded elements, which keeps the response bounded on
                // large models.
                if (hidden.Count >= 1000)
                    break;
            }

            report["hiddenElements"] = hidden.ToArray();
            report["hiddenElementsCount"] = hidden.Count;
            // The flag is set whenever the list reached the cap, which means the scan stopped
            // early and any further elements were not examined.
            if (hidden.Count >= 1000)
                report["moreHiddenElementsExistBeyondReportedSet"] = true;
        }

        /// <summary>
        /// Maps a category id back to its BuiltInCategory name, or returns an empty string when
        /// there is none.
        /// </summary>
        private static string TryGetBicName(Category category)
        {
            long id = category.Id.Value;
            // The enum has an int underlying type, so a long id outside that range would wrap on
            // the cast and could match an unrelated member. For example, 4294967297 would truncate
            // to 1.
            if (id < int.MinValue || id > int.MaxValue)
                return string.Empty;

            BuiltInCategory bic = (BuiltInCategory)id;
            // Ids that fit in an int but have no matching enum member, such as those of
            // non-built-in categories, yield an empty string.
            return Enum.IsDefined(typeof(BuiltInCategory), bic) ? bic.ToString() : string.Empty;
        }
    }
}

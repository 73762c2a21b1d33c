/*
 * Shows, hides or flips the visibility of Revit categories in a set of views inside one
 * transaction, recording each prior hidden state in a shared operation snapshot.
 * ToggleCategoryVisibility checks the category list, stores all arguments in instance fields and
 * calls ProcessRequest, and Execute reads those fields afterwards. Execute turns the requested
 * categories, plus their subcategories when asked, into a set of id values. It optionally builds a
 * second set of all other categories to hide and skips views a template guards. It then calls
 * ApplyCategoryChange for each view and category id. ApplyCategoryChange captures the old flag
 * before writing, and the snapshot is saved only after commit.
 */
using Autodesk.MCP.Tools.Properties;
using Autodesk.MCP.Tools.Tools.ViewVisibility.Model;
using Autodesk.MCP.Tools.Tools.ViewVisibility.Support;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelContextProtocol;
using ModelContextProtocol.Server;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Autodesk.MCP.Tools.Tools.ViewVisibility
{
    /// <summary>
    /// MCP tool that sets visibility states for categories in the given views.
    /// </summary>
    [McpServerToolType]
    [RevitMCPTool(ForPrivateServer = true)]
    public class ToggleCategoryVisibilityTool : ToolBase
    {
        /// <summary>
        /// These hold the request's arguments. ToggleCategoryVisibility writes them and Execute
        /// reads them, and a later call overwrites them.
        /// </summary>
        private BuiltInCategory[] m_categories;
        private VisibilityAction m_action;
        private bool m_includeSubcategories;
        private bool m_hideAllOthers;
        private long[] m_viewIds;

        public override string ToolName => "toggle_category_visibility";

        [McpServerTool(Name = "toggle_category_visibility", Title = "Toggle Category Visibility", ReadOnly = false), Description("Shows, hides, or toggles visibility for categories in the given views. Note 1: for 'show only X' requests use action=Show with hideAllOthers=true — this shows the listed categories and hides everything else in one call. Note 2: the operation is reversible with restore_view_visibility_state. Example of a simple prompt to call the tool: Hide Walls and Doors in views 12345 and 12346.")]
        public Dictionary<string, object> ToggleCategoryVisibility(
            [Description("Categories and/or subcategories to be modified.")] BuiltInCategory[] categories,
            [Description("Target view Ids. Use get_views to discover view Ids; the active view is marked in its output.")] long[] viewIds,
            [Description("(optional) Visibility action to apply. One of: Show (make visible), Hide (make hidden), Toggle (flip current state). Default is Toggle.")] VisibilityAction action = VisibilityAction.Toggle,
            [Description("(optional) Whether to also apply the action to subcategories of the listed categories. Default is true.")] bool includeSubcategories = true,
            [Description("(optional) Only applies when action=Show. If true, all categories not in the input list are hidden and only the listed categories remain visible. Default is false.")] bool hideAllOthers = false)
        {
            // Null and empty arrays are rejected here. Categories that exist in the enum but not
            // in the document are filtered later, in Execute.
            if (categories == null || categories.Length == 0) throw new McpException("At least one category must be provided.");

            m_categories = categories;
            m_action = action;
            m_includeSubcategories = includeSubcategories;
            m_hideAllOthers = hideAllOthers;
            m_viewIds = viewIds;
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            var doc = uiApp.ActiveUIDocument?.Document ?? throw new McpException("No active document has been found.");

            var views = ViewVisibilityToolHelpers.ResolveTargetViews(doc, m_viewIds);

            // Using a set means a category listed twice, or reached both directly and through its
            // parent, is processed only once per view.
            var targetCategoryIds = new HashSet<long>();
            foreach (var bic in m_categories)
            {
                var cat = Category.GetCategory(doc, bic);
                // GetCategory returns null for categories absent from this document. Those are
                // skipped quietly, and an error is raised only when none of the listed categories
                // resolve.
                if (cat == null) continue;
                targetCategoryIds.Add(cat.Id.Value);

                if (m_includeSubcategories && cat.SubCategories != null)
                {
                    foreach (Category sub in cat.SubCategories)
                    {
                        targetCategoryIds.Add(sub.Id.Value);
                    }
                }
            }

            if (targetCategoryIds.Count == 0) throw new McpException("None of the provided categories were found in this document.");

            // hideAllOthers only applies to Show. Collect the IDs of all categories NOT in
            // the requested list (including all their subcategories) so we can hide them per view.
            var hideOtherCategoryIds = new HashSet<long>();
            // The hide set is every document category and subcategory whose id is not in the
            // target set. For example, showing Walls with includeSubcategories=false leaves the
            // Walls subcategories out of the target set, so they are added here and get hidden.
            if (m_hideAllOthers && m_action == VisibilityAction.Show)
            {
                foreach (Category cat in doc.Settings.Categories)
                {
                    if (!targetCategoryIds.Contains(cat.Id.Value)) hideOtherCategoryIds.Add(cat.Id.Value);
                    if (cat.SubCategories != null)
                    {
                        foreach (Category sub in cat.SubCategories)
                        {
                            if (!targetCategoryIds.Contains(sub.Id.Value)) hideOtherCategoryIds.Add(sub.Id.Value);
                        }
                    }
                }
            }

            var changeableViews = new List<View>();
            var blocked = new List<ViewVisibilityToolHelpers.ViewTemplateGuard>();
            foreach (var view in views)
            {
                // A non-null guard means a view template controls category visibility in this
                // view. Such views are listed in templateBlockedViews and never edited.
                var guard = ViewVisibilityToolHelpers.GetCategoryVisibilityGuard(doc, view);
                if (guard != null) blocked.Add(guard);
                else changeableViews.Add(view);
            }

            // When every view is template-guarded, the method returns before any transaction or
            // state-store operation begins, so no operationToken appears.
            if (changeableViews.Count == 0)
            {
                return new Dictionary<string, object>
                {
                    ["outcome"] = $"Category visibility was not changed in any of the {views.Count} given view(s) — all are controlled by view templates. See templateBlockedViews for the specific template and the recipe to fix it per view.",
                    ["templateBlockedViews"] = blocked.Select(g => g.ToInfo()).ToArray()
                };
            }

            var operation = ViewVisibilityStateStore.BeginOperation();
            var changesPerView = new List<KeyValuePair<long, int>>();

            using (var trans = new Transaction(doc, Properties.Resources.Transaction_ToggleCategoryVisibility))
            {
                trans.Start();
                try
                {
                    foreach (var view in changeableViews)
                    {
                        var changesCount = 0;
                        // Targets are applied before the hide set. Because the two sets are
                        // disjoint by construction, no category is both shown and hidden in one
                        // view.
                        foreach (var catIdValue in targetCategoryIds)
                        {
                            // The category is looked up again per view because
                            // AllowsVisibilityControl depends on the view. Categories that cannot
                            // be controlled in that view are skipped without being counted.
                            var cat = Category.GetCategory(view.Document, new ElementId(catIdValue));
                            if (cat == null || !cat.get_AllowsVisibilityControl(view)) continue;
                            if (ApplyCategoryChange(view, catIdValue, m_action, operation)) changesCount++;
                        }
                        foreach (var catIdValue in hideOtherCategoryIds)
                        {
                            var cat = Category.GetCategory(view.Document, new ElementId(catIdValue));
                            if (cat == null || !cat.get_AllowsVisibilityControl(view)) continue;
                            if (ApplyCategoryChange(view, catIdValue, VisibilityAction.Hide, operation)) changesCount++;
                        }

                        // Views with zero changes are left out of viewChanges, but they still
                        // count in the outcome's denominator.
                        if (changesCount > 0) changesPerView.Add(new KeyValuePair<long, int>(view.Id.Value, changesCount));
                    }
                    trans.Commit();
                }
                catch
                {
                    // There is no per-view catch in this loop, so an exception from a lookup rolls
                    // back every view's changes, and the operation is never saved.
                    trans.RollBack();
                    throw;
                }
            }

            var operationToken = ViewVisibilityStateStore.SaveOperation(operation);
            // Take 3 unguarded views where 2 had changes. The outcome reads "Applied changes in 2
            // of 3 view(s); see viewChanges for per-view details."
            var outcome = changesPerView.Count == 0
                ? $"No category visibility changes were required across {changeableViews.Count} view(s)."
                : $"Applied changes in {changesPerView.Count} of {changeableViews.Count} view(s); see viewChanges for per-view details.";
            if (blocked.Count > 0) outcome += $" {blocked.Count} view(s) were blocked by a view template.";

            var result = new Dictionary<string, object>
            {
                ["outcome"] = outcome,
                ["viewChanges"] = changesPerView.Select(kv => new Dictionary<string, object>
                {
                    ["viewId"] = kv.Key,
                    ["categoryChangesCount"] = kv.Value
                }).ToArray(),
                ["templateBlockedViews"] = blocked.Select(g => g.ToInfo()).ToArray()
            };
            // The token is added only when SaveOperation returns a non-empty string.
            if (!string.IsNullOrEmpty(operationToken)) result["operationToken"] = operationToken;
            return result;
        }

        /// <summary>
        /// Returns true only when the view's hidden flag for the category was actually written. An
        /// unreadable state, a state already at the target, or a failed write each return false and
        /// leave the caller's count unchanged.
        /// </summary>
        private static bool ApplyCategoryChange(View view, Int64 categoryIdValue, VisibilityAction action, ViewVisibilityStateStore.OperationSnapshot operation)
        {
            var categoryId = new ElementId(categoryIdValue);

            bool currentHidden;
            try
            {
                currentHidden = view.GetCategoryHidden(categoryId);
            }
            catch
            {
                // Category may not allow visibility control in this view.
                return false;
            }

            // ResolveTargetHidden derives the wanted state from the action and the current state.
            // When it equals the current state there is nothing to do, and nothing is captured.
            var targetHidden = ViewVisibilityToolHelpers.ResolveTargetHidden(action, currentHidden);
            if (targetHidden == currentHidden) return false;

            // The capture happens before the write, so the snapshot records the flag the view had
            // before this call.
            ViewVisibilityStateStore.CaptureCategoryBefore(view, categoryId, currentHidden, operation);
            try
            {
                view.SetCategoryHidden(categoryId, targetHidden);
            }
            catch
            {
                return false;
            }
            return true;
        }
    }
}

/*
 * Changes the detail level of a set of Revit views in one transaction and reports what happened.
 * SetViewDetailLevel validates the level, stores the arguments in instance fields and calls
 * ProcessRequest. Execute later reads those fields, so they must be set before it runs. Execute
 * resolves the views and sets aside those a view template guards. For each remaining view it
 * records the prior level in a ViewVisibilityStateStore operation and sets the new one, then saves
 * the operation and builds a summary dictionary.
 */
using Autodesk.MCP.Tools.Properties;
using Autodesk.MCP.Tools.Tools.ViewVisibility.Support;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelContextProtocol;
using ModelContextProtocol.Server;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Autodesk.MCP.Tools.Tools.ViewVisibility
{
    /// <summary>
    /// MCP tool that sets the detail level for the given views.
    /// </summary>
    [McpServerToolType]
    [RevitMCPTool(ForPrivateServer = true)]
    public class SetViewDetailLevelTool : ToolBase
    {
        /// <summary>
        /// These hold the arguments of the current request. SetViewDetailLevel writes them and
        /// Execute reads them, and each new call overwrites them.
        /// </summary>
        private ViewDetailLevel m_detailLevel;
        private long[] m_viewIds;

        public override string ToolName => "set_view_detail_level";

        [McpServerTool(Name = "set_view_detail_level", Title = "Set View Detail Level", ReadOnly = false), Description("Sets the detail level for the given views. Note: the operation is reversible with restore_view_visibility_state; views whose detail level is locked by an applied view template are skipped. Example of a simple prompt to call the tool: Set detail level to Fine for views 12345 and 12346.")]
        public Dictionary<string, object> SetViewDetailLevel(
            [Description("Target detail level. One of: Coarse, Medium, Fine.")] ViewDetailLevel detailLevel,
            [Description("Target view Ids. Use get_views to discover view Ids; the active view is marked in its output.")] long[] viewIds)
        {
            // Undefined is rejected before any field is written, so only Coarse, Medium or Fine
            // ever reach Execute.
            if (detailLevel == ViewDetailLevel.Undefined) throw new McpException("detailLevel must be Coarse, Medium, or Fine.");
            m_detailLevel = detailLevel;
            m_viewIds = viewIds;
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            var doc = uiApp.ActiveUIDocument?.Document ?? throw new McpException("No active document has been found.");

            var views = ViewVisibilityToolHelpers.ResolveTargetViews(doc, m_viewIds);
            var requestedCount = views.Count;

            var changeableViews = new List<View>();
            var blocked = new List<ViewVisibilityToolHelpers.ViewTemplateGuard>();
            foreach (var view in views)
            {
                // A non-null guard means a view template controls this view's detail level. Such
                // views are reported but never edited.
                var guard = ViewVisibilityToolHelpers.GetDetailLevelGuard(doc, view);
                if (guard != null) blocked.Add(guard);
                else changeableViews.Add(view);
            }

            // When every view is guarded, the method returns before a transaction or state-store
            // operation is started, so the result carries no operationToken.
            if (changeableViews.Count == 0)
            {
                return new Dictionary<string, object>
                {
                    ["outcome"] = $"Detail level was not changed in any of the {requestedCount} given view(s) — all are controlled by view templates. See templateBlockedViews for the specific template and the recipe to fix it per view.",
                    ["templateBlockedViews"] = blocked.Select(g => g.ToInfo()).ToArray()
                };
            }

            var operation = ViewVisibilityStateStore.BeginOperation();
            int changed = 0, alreadyMatched = 0, failed = 0;

            using (var trans = new Transaction(doc, Properties.Resources.Transaction_SetViewDetailLevel))
            {
                trans.Start();
                try
                {
                    foreach (var view in changeableViews)
                    {
                        try
                        {
                            var current = view.DetailLevel;
                            // Views already at the target level are counted but not captured, so
                            // the saved operation records only views whose level was assigned.
                            if (current == m_detailLevel)
                            {
                                alreadyMatched++;
                                continue;
                            }
                            // The old level is captured before the assignment, so the operation
                            // records the value the view had before this call.
                            ViewVisibilityStateStore.CaptureDetailBefore(view, current, operation);
                            view.DetailLevel = m_detailLevel;
                            changed++;
                        }
                        catch
                        {
                            // A failure on one view is counted and swallowed. The other views
                            // still change and the transaction still commits.
                            failed++;
                        }
                    }
                    trans.Commit();
                }
                catch
                {
                    // Only exceptions outside the per-view handler reach here. Rolling back
                    // discards every change made in this transaction, and rethrowing skips
                    // SaveOperation.
                    trans.RollBack();
                    throw;
                }
            }

            var operationToken = ViewVisibilityStateStore.SaveOperation(operation);
            // Take 4 given views where 1 is blocked, 1 already has the level and 2 change. This
            // builds "Changed detail level in 2 of 4 given view(s); 1 already had the requested
            // detail level; 1 were blocked by a view template."
            var summary = $"Changed detail level in {changed} of {requestedCount} given view(s)";
            if (alreadyMatched > 0) summary += $"; {alreadyMatched} already had the requested detail level";
            if (blocked.Count > 0) summary += $"; {blocked.Count} were blocked by a view template";
            if (failed > 0) summary += $"; {failed} could not be modified";
            summary += ".";

            // affectedViews lists every view that passed the template guard, including ones that
            // already matched or failed, not only those that were changed.
            var result = new Dictionary<string, object>
            {
                ["outcome"] = summary,
                ["affectedViews"] = changeableViews.Select(v => v.Id.Value).ToArray(),
                ["templateBlockedViews"] = blocked.Select(g => g.ToInfo()).ToArray()
            };
            // The token is added only when SaveOperation returns a non-empty string.
            if (!string.IsNullOrEmpty(operationToken)) result["operationToken"] = operationToken;
            return result;
        }
    }
}

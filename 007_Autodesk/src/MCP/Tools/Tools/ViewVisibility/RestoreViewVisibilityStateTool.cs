/*
 * Undoes visibility and detail-level changes in the requested views, either for one earlier
 * operation identified by its token or for every change recorded since the first one in the
 * session. The tool method validates and stores its arguments, then calls ProcessRequest. Execute
 * resolves the views and delegates the actual restoration to ViewVisibilityStateStore inside one
 * transaction. It then reports the per-kind change counts that the store returns.
 */
using System.ComponentModel;
using ModelContextProtocol;
using ModelContextProtocol.Server;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.MCP.Tools.Tools.ViewVisibility.Support;
using ToolResources = global::Autodesk.MCP.Tools.Properties.Resources;

namespace Autodesk.MCP.Tools.Tools.ViewVisibility
{
    [McpServerToolType]
    [RevitMCPTool(ForPrivateServer = true)]
    public class RestoreViewVisibilityStateTool : ToolBase
    {
        private string? m_operationToken;
        private bool m_resetToDefaults;
        private long[]? m_viewIds;

        public override string ToolName => "restore_view_visibility_state";

        [McpServerTool(Name = "restore_view_visibility_state", Title = "Restore View Visibility State", ReadOnly = false), Description("Reverts a prior visibility or detail-level change in the target views. Note: in token mode, restores the exact change from a previous call; in reset mode, returns touched views to the state captured before the first change of this session. Example of a simple prompt to call the tool: Undo my last visibility change for views 12345 and 12346.")]
        public Dictionary<string, object> RestoreViewVisibilityState(
            [Description("Target view Ids. Use get_views to discover view Ids; the active view is marked in its output.")] long[] viewIds,
            [Description("(optional, required unless resetToDefaults is true) Operation token returned by set_view_detail_level, set_element_visibility, or toggle_category_visibility.")] string? operationToken = null,
            [Description("(optional) If true, resets visibility/detail settings to the state captured before the first AI-driven change of this session. Settings the user changed manually before any MCP call are not affected. Default is false.")] bool resetToDefaults = false)
        {
            // Validation happens before any field is set; in reset mode a missing token is
            // accepted, and any token that is supplied is ignored.
            if (!resetToDefaults && string.IsNullOrWhiteSpace(operationToken))
                throw new McpException("operationToken is required when resetToDefaults is false.");

            m_operationToken = operationToken;
            m_resetToDefaults = resetToDefaults;
            m_viewIds = viewIds;

            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            Document? nullableDoc = uiApp.ActiveUIDocument?.Document;
            if (nullableDoc == null)
                throw new McpException("No active document has been found.");

            Document doc = nullableDoc;
            List<View> views = ViewVisibilityToolHelpers.ResolveTargetViews(doc, m_viewIds);
            // The store receives view ids as a set, so duplicate view ids in the request collapse
            // into a single entry.
            HashSet<long> viewIdSet = new HashSet<long>(views.Select(v => v.Id.Value));

            ViewVisibilityStateStore.ApplyResult result;
            // All restorations run inside one transaction, so on any exception from the store the
            // rollback discards the partial restore and the exception reaches the caller
            // unchanged.
            using (Transaction transaction = new Transaction(doc, ToolResources.Transaction_RestoreViewVisibilityState))
            {
                transaction.Start();
                try
                {
                    // The reset path takes precedence, so the token is dereferenced only when
                    // resetToDefaults is false, which is exactly the case the validation above
                    // guarantees to be non-blank.
                    result = m_resetToDefaults
                        ? ViewVisibilityStateStore.ResetToDefaults(doc, viewIdSet)
                        : ViewVisibilityStateStore.RestoreOperation(doc, m_operationToken!, viewIdSet);
                    transaction.Commit();
                }
                catch
                {
                    transaction.RollBack();
                    throw;
                }
            }

            // The outcome text is fixed, so a call that changed nothing is recognised only by all
            // four counts being zero.
            return new Dictionary<string, object>
            {
                ["outcome"] = "Restore operation completed.",
                ["affectedViewsCount"] = result.AffectedViewsCount,
                ["categoryChangesCount"] = result.CategoryChangesCount,
                ["elementChangesCount"] = result.ElementChangesCount,
                ["detailLevelChangesCount"] = result.DetailLevelChangesCount
            };
        }
    }
}

/*
 * Changes per-view element visibility and records enough prior state to undo it later. Target
 * elements come from explicit ids and the current selection (merged), from workset/phase filters,
 * or from their intersection when both are given. With Show plus hideAllOthers, every other
 * non-type element in the document is also queued for hiding. Each element is classified per view
 * into hide and unhide lists by ClassifyElement, which also records its before-state into the
 * operation snapshot. The lists are applied in a single transaction, and the snapshot is then
 * saved to obtain the token that the restore tool accepts.
 */
using System.ComponentModel;
using ModelContextProtocol;
using ModelContextProtocol.Server;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.MCP.Tools.Tools.ViewVisibility.Model;
using Autodesk.MCP.Tools.Tools.ViewVisibility.Support;
using ToolResources = global::Autodesk.MCP.Tools.Properties.Resources;

namespace Autodesk.MCP.Tools.Tools.ViewVisibility
{
    [McpServerToolType]
    [RevitMCPTool(ForPrivateServer = true)]
    public class SetElementVisibilityTool : ToolBase
    {
        /// <summary>
        /// Arguments copied from SetElementVisibility for Execute to read; each call overwrites all
        /// of them.
        /// </summary>
        private long[]? m_elementIds;
        private bool m_useCurrentSelection;
        private string? m_worksetName;
        private string? m_phaseName;
        private VisibilityAction m_action;
        private bool m_hideAllOthers;
        private long[]? m_viewIds;

        public override string ToolName => "set_element_visibility";

        [McpServerTool(Name = "set_element_visibility", Title = "Set Element Visibility", ReadOnly = false), Description("Shows, hides, or toggles visibility for elements in the given views. Note 1: for 'show only X' or 'isolate X' requests use action=Show with hideAllOthers=true — shows the resolved elements and hides everything else in one call. Note 2: per-element overrides work even when a view template is applied (templates control category-level V/G, not individual element visibility). Note 3: the operation is reversible with restore_view_visibility_state. Note 4: hideAllOthers=true is limited to models with up to 10000 non-target elements — on larger models the call will be refused; use toggle_category_visibility to hide by category instead. Note 5: when both an explicit set (elementIds and/or selection) and workset/phase filters are provided, the filters narrow the explicit set (intersection). When only filters are provided, they define the set. Example of a simple prompt to call the tool: Hide elements 12345 and 12346 in views 67890 and 67891.")]
        public Dictionary<string, object> SetElementVisibility(
            [Description("Target view Ids. Use get_views to discover view Ids; the active view is marked in its output.")] long[] viewIds,
            [Description("(optional) Element Ids to modify visibility for. If null, elements must come from useCurrentSelection or from workset/phase filters.")] long[]? elementIds = null,
            [Description("(optional) If true, also includes the currently selected elements in the Revit UI. Default is false.")] bool useCurrentSelection = false,
            [Description("(optional) Workset name to use as a filter. If null, workset is not used as a filter.")] string? worksetName = null,
            [Description("(optional) Phase name to use as a filter. If null, phase is not used as a filter.")] string? phaseName = null,
            [Description("(optional) Visibility action to apply. One of: Show (make visible), Hide (make hidden), Toggle (flip current state). Default is Hide.")] VisibilityAction action = VisibilityAction.Hide,
            [Description("(optional) Only applies when action=Show. If true, all elements not resolved by the provided filters are hidden, leaving only the matching elements visible. Default is false.")] bool hideAllOthers = false)
        {
            m_elementIds = elementIds;
            m_useCurrentSelection = useCurrentSelection;
            m_worksetName = worksetName;
            m_phaseName = phaseName;
            m_action = action;
            m_hideAllOthers = hideAllOthers;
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

            // Explicit ids and selected ids are merged into a set, so an element both listed and
            // selected counts once.
            HashSet<long> explicit_ids = new HashSet<long>();
            if (m_elementIds != null)
                foreach (long id in m_elementIds)
                    explicit_ids.Add(id);
            if (m_useCurrentSelection)
                foreach (ElementId id in uiApp.ActiveUIDocument.Selection.GetElementIds())
                    explicit_ids.Add(id.Value);

            // Blank workset and phase names count as no filter, just like null.
            bool useExplicit = explicit_ids.Count > 0;
            bool useFilters = !string.IsNullOrWhiteSpace(m_worksetName) || !string.IsNullOrWhiteSpace(m_phaseName);

            HashSet<long> uniqueElementIds;
            if (useExplicit && useFilters)
            {
                // Intersection: selection/elementIds narrowed by workset/phase filters.
                HashSet<long> filter_resolved = new HashSet<long>(
                    ViewVisibilityToolHelpers.CollectElementsByFilters(doc, m_worksetName, m_phaseName)
                        .Select(id => id.Value));
                // Example: elementIds {1,2,3} with a filter resolving {2,3,9} gives targets {2,3};
                // with a filter resolving only {9}, the intersection is empty and the check below
                // throws.
                uniqueElementIds = new HashSet<long>(explicit_ids.Where(filter_resolved.Contains));
            }
            else if (useExplicit)
            {
                uniqueElementIds = explicit_ids;
            }
            else if (useFilters)
            {
                uniqueElementIds = new HashSet<long>(
                    ViewVisibilityToolHelpers.CollectElementsByFilters(doc, m_worksetName, m_phaseName)
                        .Select(id => id.Value));
            }
            else
            {
                throw new McpException("No elements were resolved. Provide elementIds, enable useCurrentSelection, or specify workset/phase filters.");
            }

            if (uniqueElementIds.Count == 0)
                throw new McpException("No elements matched the combination of provided Ids/selection and workset/phase filters.");

            // The target order follows the hash set, so the order in which elements are processed
            // is not the request order.
            List<ElementId> targetIds = uniqueElementIds.Select(id => new ElementId(id)).ToList();

            // With hideAllOthers and a Show action, every document element not in the target set gets queued
            // for hide in every view; the call is refused above 10000 such elements.
            List<ElementId>? hideOthers = null;
            // With any action other than Show, hideAllOthers is ignored. The list is built once
            // for the whole document and excludes every target id, so no element can land in both
            // the hide and unhide lists.
            if (m_hideAllOthers && m_action == VisibilityAction.Show)
            {
                hideOthers = new FilteredElementCollector(doc)
                    .WhereElementIsNotElementType()
                    .Where(e => !uniqueElementIds.Contains(e.Id.Value))
                    .Select(e => e.Id)
                    .ToList();
                if (hideOthers.Count > 10000)
                    throw new McpException(
                        $"hideAllOthers=true would require hiding {hideOthers.Count} elements, which exceeds the 10000-element limit. " +
                        "Use toggle_category_visibility to hide by category instead.");
            }

            // The snapshot is started before the transaction and filled during classification, so
            // each recorded state is the one read before HideElements or UnhideElements runs.
            ViewVisibilityStateStore.OperationSnapshot operation = ViewVisibilityStateStore.BeginOperation();
            int totalApplied = 0;

            using (Transaction transaction = new Transaction(doc, ToolResources.Transaction_SetElementVisibility))
            {
                transaction.Start();

                try
                {
                    foreach (View view in views)
                    {
                        List<ElementId> toHide = new List<ElementId>();
                        List<ElementId> toUnhide = new List<ElementId>();

                        // Target elements are classified before the others, using the caller's
                        // action for the targets and a forced Hide for the rest.
                        foreach (ElementId elementId in targetIds)
                            ClassifyElement(doc, view, elementId, m_action, toHide, toUnhide, operation);

                        if (hideOthers != null)
                        {
                            foreach (ElementId elementId in hideOthers)
                                ClassifyElement(doc, view, elementId, VisibilityAction.Hide, toHide, toUnhide, operation);
                        }

                        // Only views with pending work are touched, which keeps views with nothing
                        // to change out of the transaction's edits.
                        if (toHide.Count > 0)
                        {
                            view.HideElements(toHide);
                            totalApplied += toHide.Count;
                        }

                        if (toUnhide.Count > 0)
                        {
                            view.UnhideElements(toUnhide);
                            // totalApplied counts element-view pairs; for example, two elements
                            // changed in each of three views gives 6.
                            totalApplied += toUnhide.Count;
                        }
                    }

                    transaction.Commit();
                }
                catch
                {
                    transaction.RollBack();
                    throw;
                }
            }

            // Saving happens only after a successful commit, because an exception inside the
            // transaction is rethrown and this line is then never reached.
            string operationToken = ViewVisibilityStateStore.SaveOperation(operation);
            string outcome = totalApplied == 0
                ? $"No element visibility changes were required across {targetIds.Count} resolved element(s) in {views.Count} view(s)."
                : $"Applied {totalApplied} visibility change(s) across {targetIds.Count} resolved element(s) in {views.Count} view(s).";

            Dictionary<string, object> response = new Dictionary<string, object>
            {
                ["outcome"] = outcome,
                ["affectedViews"] = views.Select(v => v.Id.Value).ToArray()
            };

            // When SaveOperation returns null or an empty string, the response simply has no
            // operationToken key.
            if (!string.IsNullOrEmpty(operationToken))
                response["operationToken"] = operationToken;

            return response;
        }

        /// <summary>
        /// Decides whether one element needs a change in one view and records its before-state only
        /// when it does. Elements that no longer exist, that are already in the target state, or
        /// that the view cannot hide are left out of both lists and are not captured.
        /// </summary>
        private static void ClassifyElement(
            Document doc,
            View view,
            ElementId elementId,
            VisibilityAction action,
            List<ElementId> toHide,
            List<ElementId> toUnhide,
            ViewVisibilityStateStore.OperationSnapshot operation)
        {
            Element? element = doc.GetElement(elementId);
            if (element == null)
                return;

            bool currentlyHidden = element.IsHidden(view);
            bool targetHidden = ViewVisibilityToolHelpers.ResolveTargetHidden(action, currentlyHidden);
            // Returning here keeps no-op elements out of the snapshot and out of totalApplied,
            // which is how the "no changes were required" outcome arises.
            if (targetHidden == currentlyHidden)
                return;

            if (!element.CanBeHidden(view))
                return;

            // Capture comes after the CanBeHidden check, so the snapshot holds only elements that
            // will actually be hidden or unhidden.
            ViewVisibilityStateStore.CaptureElementBefore(view, elementId, currentlyHidden, operation);

            if (targetHidden)
                toHide.Add(elementId);
            else
                toUnhide.Add(elementId);
        }
    }
}

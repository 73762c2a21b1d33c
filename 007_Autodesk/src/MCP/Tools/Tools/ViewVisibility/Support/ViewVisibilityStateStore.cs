/*
 * Records the hidden state of categories and elements, and a view's detail level, before
 * visibility changes, so the changes can later be undone by token or the views reset. A caller
 * starts with BeginOperation, calls a Capture method before each change, then calls SaveOperation
 * to store the operation under its token. The store keeps at most 50 operations and drops the
 * oldest first. Each capture also fills a session baseline for the view, which keeps only the
 * first value ever seen and is capped at 100 views. All shared dictionaries are touched under
 * s_lock, while Revit writes run outside it.
 */
using Autodesk.Revit.DB;
using ModelContextProtocol;

namespace Autodesk.MCP.Tools.Tools.ViewVisibility.Support;

internal static class ViewVisibilityStateStore
{
    private const int MaxStoredOperations = 50;
    private const int MaxTrackedViews = 100;

    /// <summary>
    /// Guards all four collections below and the operation's own Views dictionary while a capture
    /// fills it.
    /// </summary>
    private static readonly object s_lock = new();
    /// <summary>
    /// Lookup ignores case, so a token given in other casing still finds its operation.
    /// </summary>
    private static readonly Dictionary<string, OperationSnapshot> s_operationsByToken = new(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// Holds tokens in the order they were saved, so eviction can drop the oldest first.
    /// </summary>
    private static readonly LinkedList<string> s_tokenInsertionOrder = new();
    private static readonly Dictionary<long, ViewBaseline> s_baselineByViewId = new();
    private static readonly LinkedList<long> s_baselineInsertionOrder = new();

    /// <summary>
    /// The new operation is not registered anywhere. It is only stored if SaveOperation is later
    /// called with it.
    /// </summary>
    internal static OperationSnapshot BeginOperation()
    {
        return new OperationSnapshot
        {
            Token = Guid.NewGuid().ToString("N"),
            CreatedUtc = DateTime.UtcNow
        };
    }

    internal static void CaptureCategoryBefore(View view, ElementId categoryId, bool wasHidden, OperationSnapshot? operation)
    {
        // A null argument makes the capture a silent no-op rather than an error.
        if (view == null || categoryId == null || operation == null) return;
        lock (s_lock)
        {
            var snapshot = GetOrCreateViewSnapshot(operation, view.Id.Value);
            // The first capture for a category wins. If it is captured as visible and later as
            // hidden in the same operation, the snapshot keeps visible, which is the state before
            // the first change.
            if (!snapshot.CategoryHiddenById.ContainsKey(categoryId.Value))
            {
                snapshot.CategoryHiddenById[categoryId.Value] = wasHidden;
            }

            // Keep session baseline up to date so ResetToDefaults can restore batch-created (sub-)categories.
            var baseline = GetOrCreateBaseline(view.Id.Value);
            if (!baseline.CategoryHiddenById.ContainsKey(categoryId.Value))
            {
                baseline.CategoryHiddenById[categoryId.Value] = wasHidden;
            }
        }
    }

    internal static void CaptureElementBefore(View view, ElementId elementId, bool wasHidden, OperationSnapshot? operation)
    {
        if (view == null || elementId == null || operation == null) return;
        lock (s_lock)
        {
            var snapshot = GetOrCreateViewSnapshot(operation, view.Id.Value);
            if (!snapshot.ElementHiddenById.ContainsKey(elementId.Value))
            {
                snapshot.ElementHiddenById[elementId.Value] = wasHidden;
            }

            // Keep session baseline up to date so ResetToDefaults can restore batch-hidden elements.
            var baseline = GetOrCreateBaseline(view.Id.Value);
            if (!baseline.ElementHiddenById.ContainsKey(elementId.Value))
            {
                baseline.ElementHiddenById[elementId.Value] = wasHidden;
            }
        }
    }

    internal static void CaptureDetailBefore(View view, ViewDetailLevel level, OperationSnapshot? operation)
    {
        if (view == null || operation == null) return;
        lock (s_lock)
        {
            var snapshot = GetOrCreateViewSnapshot(operation, view.Id.Value);
            // The flag, not the level value, marks a capture, so only the first detail level seen
            // for the view is kept.
            if (!snapshot.HasDetailLevelValue)
            {
                snapshot.HasDetailLevelValue = true;
                snapshot.DetailLevelValue = level;
            }

            // Keep session baseline up to date so ResetToDefaults can restore batch-set detail levels.
            var baseline = GetOrCreateBaseline(view.Id.Value);
            if (!baseline.HasDetailLevelValue)
            {
                baseline.HasDetailLevelValue = true;
                baseline.DetailLevelValue = level;
            }
        }
    }

    internal static string SaveOperation(OperationSnapshot operation)
    {
        // An operation with no captured entry is not stored, and the empty string tells the caller
        // that nothing can be undone.
        if (operation == null || !operation.HasChanges) return string.Empty;
        lock (s_lock)
        {
            // With 50 operations stored, the oldest is removed to leave 49 before the new one is
            // added.
            while (s_tokenInsertionOrder.Count >= MaxStoredOperations)
            {
                var oldest = s_tokenInsertionOrder.First!.Value;
                s_tokenInsertionOrder.RemoveFirst();
                s_operationsByToken.Remove(oldest);
            }
            s_operationsByToken[operation.Token] = operation;
            s_tokenInsertionOrder.AddLast(operation.Token);
            return operation.Token;
        }
    }

    internal static ApplyResult RestoreOperation(Document doc, string operationToken, HashSet<long>? viewFilter)
    {
        if (doc == null) throw new ArgumentNullException(nameof(doc));
        if (string.IsNullOrWhiteSpace(operationToken))
            throw new ArgumentException("Operation token cannot be empty.");

        OperationSnapshot operation;
        lock (s_lock)
        {
            // The token is removed before anything is applied, so it can be used only once. A
            // second restore with the same token throws.
            if (!s_operationsByToken.TryGetValue(operationToken, out operation!))
                throw new McpException($"Operation token '{operationToken}' was not found.");
            s_operationsByToken.Remove(operationToken);
            s_tokenInsertionOrder.Remove(operationToken);
        }

        // A null or empty filter restores every view in the operation, and otherwise only the
        // views listed. A ViewSnapshot is already a ViewBaseline, so it is passed through
        // unchanged.
        var entries = operation.Views
            .Where(p => viewFilter == null || viewFilter.Count == 0 || viewFilter.Contains(p.Key))
            .Select(p => new KeyValuePair<long, ViewBaseline>(p.Key, p.Value));
        return ApplyState(doc, entries);
    }

    internal static ApplyResult ResetToDefaults(Document doc, IEnumerable<long> viewIds)
    {
        if (doc == null) throw new ArgumentNullException(nameof(doc));

        // Snapshot view IDs and baselines under lock, then apply entirely outside the lock.
        // ApplyViewState mutates only Revit document state, never the shared tracker dictionaries.
        List<KeyValuePair<long, ViewBaseline>> entries;
        lock (s_lock)
        {
            // A null list counts as empty. Repeated ids are applied once, and ids with no baseline
            // are skipped without error.
            entries = (viewIds ?? Enumerable.Empty<long>())
                .Distinct()
                .Where(id => s_baselineByViewId.ContainsKey(id))
                .Select(id => new KeyValuePair<long, ViewBaseline>(id, s_baselineByViewId[id]))
                .ToList();
        }
        return ApplyState(doc, entries);
    }

    /// <summary>
    /// Opens no transaction itself, so Revit needs one open by the caller for the changes to be
    /// written.
    /// </summary>
    private static ApplyResult ApplyState(Document doc,
        IEnumerable<KeyValuePair<long, ViewBaseline>> entries)
    {
        var result = new ApplyResult();
        foreach (var entry in entries)
        {
            // An id that no longer resolves to a View is skipped and left out of the count. A
            // found view counts even if nothing in it changes.
            if (doc.GetElement(new ElementId(entry.Key)) is not View view) continue;
            result.AffectedViewsCount++;
            ApplyViewState(doc, view, entry.Value, result);
        }
        return result;
    }

    private static void ApplyViewState(Document doc, View view, ViewBaseline state, ApplyResult result)
    {
        foreach (var entry in state.CategoryHiddenById)
        {
            var categoryId = new ElementId(entry.Key);
            bool shouldBeHidden = entry.Value;
            bool currentHidden;
            // A category the view cannot report on is skipped. A failed set is ignored and not
            // counted.
            try
            {
                currentHidden = view.GetCategoryHidden(categoryId);
            }
            catch
            {
                continue;
            }

            if (currentHidden != shouldBeHidden)
            {
                try
                {
                    view.SetCategoryHidden(categoryId, shouldBeHidden);
                    result.CategoryChangesCount++;
                }
                catch
                {
                }
            }
        }

        // Changes are gathered first so hiding and unhiding each take one batch call per view.
        var elementsToHide = new List<ElementId>();
        var elementsToShow = new List<ElementId>();
        foreach (var entry in state.ElementHiddenById)
        {
            var element = doc.GetElement(new ElementId(entry.Key));
            // Elements that no longer exist in the document are skipped.
            if (element == null) continue;

            bool currentHidden = element.IsHidden(view);
            bool shouldBeHidden = entry.Value;
            if (currentHidden == shouldBeHidden) continue;

            if (shouldBeHidden) elementsToHide.Add(element.Id);
            else elementsToShow.Add(element.Id);
        }

        if (elementsToHide.Count > 0)
        {
            view.HideElements(elementsToHide);
            result.ElementChangesCount += elementsToHide.Count;
        }

        if (elementsToShow.Count > 0)
        {
            view.UnhideElements(elementsToShow);
            result.ElementChangesCount += elementsToShow.Count;
        }

        if (state.HasDetailLevelValue)
        {
            try
            {
                // The level is written only when it differs, so the counter reflects real changes.
                if (view.DetailLevel != state.DetailLevelValue)
                {
                    view.DetailLevel = state.DetailLevelValue;
                    result.DetailLevelChangesCount++;
                }
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// Called only inside s_lock by the capture methods, because the operation's dictionary is
    /// filled in place.
    /// </summary>
    private static ViewSnapshot GetOrCreateViewSnapshot(OperationSnapshot operation, long viewId)
    {
        if (!operation.Views.TryGetValue(viewId, out var snapshot))
        {
            snapshot = new ViewSnapshot();
            operation.Views[viewId] = snapshot;
        }
        return snapshot;
    }

    private static ViewBaseline GetOrCreateBaseline(long viewId)
    {
        if (!s_baselineByViewId.TryGetValue(viewId, out var baseline))
        {
            // Eviction follows creation order, not use. With 100 views tracked, a new view drops
            // the first one created, even if that view was just captured again.
            while (s_baselineInsertionOrder.Count >= MaxTrackedViews)
            {
                var oldestViewId = s_baselineInsertionOrder.First!.Value;
                s_baselineInsertionOrder.RemoveFirst();
                s_baselineByViewId.Remove(oldestViewId);
            }
            baseline = new ViewBaseline();
            s_baselineByViewId[viewId] = baseline;
            s_baselineInsertionOrder.AddLast(viewId);
        }
        return baseline;
    }

    internal sealed class OperationSnapshot
    {
        public string Token { get; set; } = string.Empty;
        public DateTime CreatedUtc { get; set; }
        public Dictionary<long, ViewSnapshot> Views { get; } = new();

        /// <summary>
        /// True once any view holds at least one captured category, element or detail level.
        /// </summary>
        public bool HasChanges => Views.Values.Any(v => v.HasChanges);
    }

    internal class ViewBaseline
    {
        public Dictionary<long, bool> CategoryHiddenById { get; } = new();
        public Dictionary<long, bool> ElementHiddenById { get; } = new();
        public bool HasDetailLevelValue { get; set; }
        public ViewDetailLevel DetailLevelValue { get; set; }
    }

    /// <summary>
    /// Inherits the baseline fields so restore can reuse the same apply code.
    /// </summary>
    internal class ViewSnapshot : ViewBaseline
    {
        public bool HasChanges => CategoryHiddenById.Count > 0 || ElementHiddenById.Count > 0 || HasDetailLevelValue;
    }

    /// <summary>
    /// Counts only changes that went through. Skipped or failed entries are left out.
    /// </summary>
    internal class ApplyResult
    {
        public int AffectedViewsCount { get; set; }
        public int CategoryChangesCount { get; set; }
        public int ElementChangesCount { get; set; }
        public int DetailLevelChangesCount { get; set; }
    }
}

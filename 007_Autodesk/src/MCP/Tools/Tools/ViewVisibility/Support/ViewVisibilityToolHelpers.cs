/*
 * Shared helpers for the view visibility tools. They turn requested view ids into views, pick the
 * hidden state an action calls for, and gather elements by workset and phase. They also report
 * when a view template controls the setting a tool wants to change. Bad input is raised as
 * McpException with a message meant for the tool's caller. The guard methods return null when the
 * change is allowed, and otherwise a ViewTemplateGuard that names the view and template and
 * suggests a way around.
 */
using Autodesk.MCP.Tools.Tools.ViewVisibility.Model;
using Autodesk.Revit.DB;
using ModelContextProtocol;

namespace Autodesk.MCP.Tools.Tools.ViewVisibility.Support;

internal static class ViewVisibilityToolHelpers
{
    internal static List<View> ResolveTargetViews(Document doc, long[] viewIds)
    {
        if (viewIds == null || viewIds.Length == 0)
            throw new McpException("View Ids are required. Use get_views to discover view Ids; the active view is marked in its output.");

        // Repeated ids collapse to one view. HashSet does not keep input order, so the result may
        // not follow the request.
        var uniqueIds = new HashSet<long>(viewIds);
        var views = new List<View>();
        foreach (var id in uniqueIds)
        {
            // One bad id fails the whole call, so a partial list is never returned.
            if (doc.GetElement(new ElementId(id)) is not View view)
                throw new McpException($"View with Id {id} was not found.");
            views.Add(view);
        }

        return views;
    }

    /// <summary>
    /// Any action other than Show or Hide toggles the current state: a hidden target becomes
    /// visible and a visible one hidden.
    /// </summary>
    internal static bool ResolveTargetHidden(VisibilityAction action, bool currentHidden) => action switch
    {
        VisibilityAction.Show => false,
        VisibilityAction.Hide => true,
        _ => !currentHidden
    };

    internal static List<ElementId> CollectElementsByFilters(
        Document doc,
        string? worksetName,
        string? phaseName)
    {
        bool hasWorksetFilter = !string.IsNullOrWhiteSpace(worksetName);
        bool hasPhaseFilter = !string.IsNullOrWhiteSpace(phaseName);
        // With no filter given, the result is empty rather than every element.
        if (!hasWorksetFilter && !hasPhaseFilter)
            return new List<ElementId>();

        // Both names are resolved before any query, so an unknown workset or phase throws before
        // the document is searched.
        var worksetId = ResolveWorksetId(doc, worksetName);
        var resolvedPhaseId = ResolvePhaseId(doc, phaseName);

        var collector = new FilteredElementCollector(doc)
            .WhereElementIsNotElementType();

        // The workset test runs in the Revit collector. The phase test runs in LINQ on
        // CreatedPhaseId, and when both are given an element must pass both.
        if (worksetId != WorksetId.InvalidWorksetId)
            collector = collector.WherePasses(new ElementWorksetFilter(worksetId));

        var query = collector.Cast<Element>();

        if (resolvedPhaseId != ElementId.InvalidElementId)
            query = query.Where(e => e.CreatedPhaseId == resolvedPhaseId);

        return query
            .Where(e => e != null)
            .Select(e => e.Id)
            .Distinct(new ElementIdComparer())
            .ToList();
    }

    private static WorksetId ResolveWorksetId(Document doc, string? worksetName)
    {
        if (string.IsNullOrWhiteSpace(worksetName))
            return WorksetId.InvalidWorksetId;

        // A document without worksharing throws only when a workset name was actually given.
        if (!doc.IsWorkshared)
            throw new McpException("This document does not have worksharing enabled. Workset filters are not available.");

        // Only user worksets are searched, and the name matches without regard to case.
        var workset = new FilteredWorksetCollector(doc)
            .WherePasses(new WorksetKindFilter(WorksetKind.UserWorkset))
            .FirstOrDefault(w => string.Equals(w.Name, worksetName, StringComparison.OrdinalIgnoreCase));

        if (workset == null)
            throw new McpException($"Workset '{worksetName}' was not found. Check the workset name and ensure worksharing is enabled.");

        return workset.Id;
    }

    private static ElementId ResolvePhaseId(Document doc, string? phaseName)
    {
        if (string.IsNullOrWhiteSpace(phaseName))
            return ElementId.InvalidElementId;

        var phase = new FilteredElementCollector(doc)
            .OfClass(typeof(Phase))
            .Cast<Phase>()
            .FirstOrDefault(p => string.Equals(p.Name, phaseName, StringComparison.OrdinalIgnoreCase));

        if (phase == null)
            throw new McpException($"Phase '{phaseName}' was not found.");

        return phase.Id;
    }

    private class ElementIdComparer : IEqualityComparer<ElementId>
    {
        public bool Equals(ElementId? x, ElementId? y)
        {
            // Two nulls are equal, while one null and one id are not.
            if (x == null || y == null) return ReferenceEquals(x, y);
            return x.Value == y.Value;
        }
        public int GetHashCode(ElementId obj) => obj?.Value.GetHashCode() ?? 0;
    }

    private static readonly ElementId s_visGraphicsModelId = new(-1006961L);
    private static readonly ElementId s_visGraphicsAnnotationId = new(-1006962L);

    internal class ViewTemplateGuard
    {
        public string ViewName { get; set; } = string.Empty;
        public long ViewId { get; set; }
        public string TemplateName { get; set; } = string.Empty;
        public long TemplateId { get; set; }

        public string ToSuggestion() =>
            $"View '{ViewName}' is controlled by template '{TemplateName}' (id: {TemplateId}): " +
            $"duplicate the template, adjust the setting there, then reassign the copy to the view.";

        /// <summary>
        /// Key names set the field names the tool output shows for a blocked view.
        /// </summary>
        public Dictionary<string, object> ToInfo() => new()
        {
            ["viewId"] = ViewId,
            ["viewName"] = ViewName,
            ["templateId"] = TemplateId,
            ["templateName"] = TemplateName,
            ["suggestion"] = ToSuggestion()
        };
    }

    internal static ViewTemplateGuard? GetCategoryVisibilityGuard(Document doc, View view)
    {
        if (view.ViewTemplateId == ElementId.InvalidElementId) return null;
        // A template id that no longer resolves to a view gives no guard, so the change goes
        // ahead.
        if (doc.GetElement(view.ViewTemplateId) is not View template) return null;

        // A parameter missing from the non-controlled set is controlled by the template. A guard
        // is returned if either of the two parameter ids below is controlled.
        var nonControlled = template.GetNonControlledTemplateParameterIds();
        bool modelGuarded = !nonControlled.Contains(s_visGraphicsModelId);
        bool annoGuarded = !nonControlled.Contains(s_visGraphicsAnnotationId);
        if (!modelGuarded && !annoGuarded) return null;

        return new ViewTemplateGuard
        {
            ViewName = view.Name,
            ViewId = view.Id.Value,
            TemplateName = template.Name,
            TemplateId = template.Id.Value
        };
    }

    internal static ViewTemplateGuard? GetDetailLevelGuard(Document doc, View view)
    {
        if (view.ViewTemplateId == ElementId.InvalidElementId) return null;
        // Revit decides through CanModifyDetailLevel, so a template that leaves detail level free
        // gives no guard.
        if (view.CanModifyDetailLevel()) return null;

        var template = doc.GetElement(view.ViewTemplateId) as View;
        return new ViewTemplateGuard
        {
            ViewName = view.Name,
            ViewId = view.Id.Value,
            TemplateName = template?.Name ?? "Unknown",
            TemplateId = template?.Id.Value ?? view.ViewTemplateId.Value
        };
    }

    internal static ViewTemplateGuard? GetTemplateGuard(Document doc, View view)
    {
        // Any assigned template gives a guard, whatever settings it controls.
        if (view.ViewTemplateId == ElementId.InvalidElementId) return null;

        var template = doc.GetElement(view.ViewTemplateId) as View;
        return new ViewTemplateGuard
        {
            ViewName = view.Name,
            ViewId = view.Id.Value,
            TemplateName = template?.Name ?? "Unknown",
            TemplateId = template?.Id.Value ?? view.ViewTemplateId.Value
        };
    }
}

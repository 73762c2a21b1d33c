namespace Autodesk.Revit.Issues.Management.IssueCreation;

/// <summary>
/// selection filter for creatable issues, all elements must be part of a revit file but IFCs cannot have phases
/// </summary>
public class IssueCreatableSelectionFilter : IIssueCreatableSelectionFilter
{
    /// <inheritdoc />
    public bool AllowElement(IElement elem)
    {
        // A null element is a caller error, not an ineligible element, so it throws instead of
        // returning false.
        if (elem is null)
        {
            throw new ArgumentNullException(nameof(elem));
        }

        // Won't create issues on linked documents
        if (elem is IRevitLinkInstance)
        {
            return false;
        }

        // Must have a phase
        if (elem.HasPhases() is false)
        {
            return false;
        }

        // The check uses the element's own document's active view, so picking outside a 3D view
        // allows nothing.
        var activeView = elem.Document.ActiveView;
        // 3d view only
        if (activeView is not IView3D)
        {
            return false;
        }

        // IFC files are used as a darn container format!
        // We need to filter stuff that's damn been imported for IFC now
        var pathName = elem.Document.PathName;
        // Only .rvt paths pass; ".ifc.rvt" is excluded, so a file like "a.ifc.rvt" is rejected
        // while "a.rvt" passes.
        if (pathName.EndsWith(".rvt", StringComparison.InvariantCultureIgnoreCase) 
            && !pathName.EndsWith(".ifc.rvt", StringComparison.InvariantCultureIgnoreCase))
        {
            return true; // eligible
        }

        return false; // not eligible
    }

    /// <inheritdoc />
    public bool AllowReference(IReference reference, IXYZ position)
    {
        // Always report you've found the reference instead of surface or geometry face or nothing
        return true;
    }
}

/*
 * Asks the user to pick a point on an element, with candidates limited by the issue-creatable
 * selection filter. The pick is turned into the element's unique id plus the point's global
 * coordinates.
 */
using Autodesk.Extensions;
using Autodesk.Revit.Issues.Management.Localization;

namespace Autodesk.Revit.Issues.Management.IssueCreation;

/// <summary>
/// This is the real implementation of IReferencePicker
/// </summary>
public class ReferencePicker : IReferencePicker
{
    private readonly IIssueCreatableSelectionFilter _selectionFilter;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="selectionFilter"></param>
    public ReferencePicker(IIssueCreatableSelectionFilter selectionFilter)
    {
        Check.IsNotNull(selectionFilter, nameof(selectionFilter));

        _selectionFilter = selectionFilter;
    }

    /// <inheritdoc />
    public IPicked3DReference? Pick3DElementForCreateIssue(IUIDocument uiDocument)
    {
        Check.IsNotNull(uiDocument, nameof(uiDocument));
        Check.IsNotNull(uiDocument.Document, nameof(uiDocument));

        var document = uiDocument.Document!;

        // A false return or a null reference yields null instead of an exception, which callers
        // read as nothing picked.
        if (!uiDocument.Selection.TryPickObject(ObjectType.PointOnElement, _selectionFilter, AddinResources.CreateIssuePickingStatusMessage, out var reference)
            || reference is null)
        {
            return null;
        }

        // A reference whose element id cannot be resolved in the document throws, since the result
        // needs the element's unique id.
        var pickedElement = document.GetElement(reference.ElementId) ?? 
                            throw new InvalidOperationException("Picked element identifier unexpectedly doesn't have an associated element in the picked document");
        var uniqueId = pickedElement.UniqueId;

        return new Picked3DReference(uniqueId, reference.GlobalPoint.X, reference.GlobalPoint.Y, reference.GlobalPoint.Z);
    }
}

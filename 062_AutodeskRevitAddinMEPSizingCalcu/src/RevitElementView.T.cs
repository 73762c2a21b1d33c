using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.Addin.MEPSizingCalculator;

/// <summary>
/// A view over a Revit element of a specified type.
/// </summary>
public abstract class RevitElementView<T> : RevitElementView
where T : Element
{
    /// <summary>
    /// A delegate that permits resolution of the Revit <see cref="Element"/> this <see cref="RevitElementView"/>
    /// type wraps and relates to.
    /// </summary>
    readonly Func<Document, T?> _resolve;

    protected RevitElementView(
        RevitDocumentContext context,
        Func<Document, T?>   resolve)
        : base(context)
    {
        _resolve = resolve;
    }

    /// <summary>
    /// The ID of the resolved element, or <c>null</c> if the element cannot be resolved.
    /// </summary>
    public ElementId? ElementId => _resolve(Context.Document)?.Id;

    /// <summary>
    /// Resolve the element (i.e. obtain a reference to it from the Revit API).
    /// </summary>
    protected T? ResolveElement() => _resolve(Context.Document);

    /// <summary>
    /// Called after resolving the element to refresh this <see cref="RevitElementView"/>'s
    /// view of the element.
    /// </summary>
    protected abstract void RefreshFrom(T element);

    /// <summary>
    /// When called, refreshes this <see cref="RevitElementView"/>'s view of its associated Revit
    /// element by resolving it and calling <see cref="RefreshFrom(T)"/>.
    /// </summary>
    protected void Refresh()
    {
        // If the element can no longer be resolved, nothing is refreshed and the last values stay
        // as they were.
        if (ResolveElement() is { } el) RefreshFrom(el);
    }

    internal sealed override void OnDocumentChanged(ICollection<ElementId> modifiedIds)
    {
        // A deleted element no longer resolves, so deletions never reach RefreshFrom and the view
        // keeps its old values.
        if (_resolve(Context.Document) is { } el && modifiedIds.Contains(el.Id))
            RefreshFrom(el);
    }
}

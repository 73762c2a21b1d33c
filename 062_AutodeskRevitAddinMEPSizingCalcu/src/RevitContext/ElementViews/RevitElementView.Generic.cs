using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.RevitContext.ElementViews
{
  /// <summary>
  /// Generic base for Revit-backed observable views.
  /// <para>
  /// Accepts a document-to-element resolver delegate, allowing each subclass to
  /// decide how its element is located in the document.
  /// The resolver may return <c>null</c> to indicate the element is not available.
  /// </para>
  /// <para>
  /// Refreshes through <see cref="RefreshFrom"/> when the resolved element's Id
  /// is among the modified ids of a document change.
  /// </para>
  /// </summary>
  public abstract class RevitElementView<T> : RevitElementView where T : DB.Element
  {
    /// <summary>
    /// Run again on every resolve. It may return null when the element is unavailable.
    /// </summary>
    private readonly Func<DB.Document, T> _resolve;

    protected abstract void RefreshFrom(T element);

    protected RevitElementView(RevitDocumentContext context, Func<DB.Document, T> resolve)
        : base(context)
    {
      _resolve = resolve;
    }

    /// <summary>
    /// The resolved element ID at any given time
    /// </summary>
    public DB.ElementId ElementId => _resolve(Context.Document)?.Id;

    /// <summary>
    /// The resolved element. Returns <c>null</c> if the document does not
    /// currently contain a matching element.
    /// </summary>
    protected T ResolveElement() => _resolve(Context.Document);

    /// <summary>
    /// Refreshes view properties using the data from the resolved element,
    /// if there is one.
    /// </summary>
    protected void Refresh()
    {
      T element = _resolve(Context.Document);
      // With no element, the properties keep their previous values rather than being cleared.
      if (element is null) return;
      RefreshFrom(element);

    }

    /// <summary>
    /// Sealed, so subclasses react to changes only through RefreshFrom.
    /// </summary>
    internal sealed override void OnDocumentChanged(ICollection<ElementId> modifiedIds)
    {
      T element = _resolve(Context.Document);
      if (element is null) return;
      // Only the element's own id triggers a refresh. Edits to related elements do not.
      if (modifiedIds.Contains(element.Id))
        RefreshFrom(element);
    }
  }
}

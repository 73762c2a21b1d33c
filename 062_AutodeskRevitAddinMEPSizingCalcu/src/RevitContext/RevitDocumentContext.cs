/*
 * Holds the current Revit document and a list of registered element views, and passes each batch
 * of modified element ids to every registered view. UpdateDocument swaps the document and leaves
 * the registrations alone.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.Addin.MEPSizingCalculator.RevitContext.ElementViews;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.RevitContext;

public sealed class RevitDocumentContext
{
    private readonly List<IElementView> _views;

    public RevitDocumentContext(Document doc)
    {
        Document = doc;
        _views = [];
    }

    public Document Document { get; private set; }

    public void UpdateDocument(Document doc) => Document = doc;

    public void Register(IElementView view) => _views.Add(view);

    public void Unregister(IElementView view) => _views.Remove(view);

    public void OnDocumentChanged(ICollection<ElementId> modifiedIds)
    {
        // Loops over a copy of the list, so a view can Register or Unregister inside its own
        // callback without breaking the loop.
        foreach (IElementView view in _views.ToArray())
        {
            view.OnDocumentChanged(modifiedIds);
        }
    }
}

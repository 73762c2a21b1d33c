using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.Addin.MEPSizingCalculator;

/// <summary>
/// Owns a Revit <see cref="Document"/> reference and a registry of <see cref="RevitElementView"/>
/// instances. Callers are expected to subscribe to Revit document-change events and forward the
/// modified element IDs to <see cref="OnDocumentChanged"/>, which will fan them out and trigger
/// notifications to the registered <see cref="RevitElementView"/> instances.
/// </summary>
public sealed class RevitDocumentContext
{
    /// <summary>
    /// Views are added by the RevitElementView constructor and removed by Dispose. A view that is
    /// never disposed keeps receiving change dispatches.
    /// </summary>
    readonly List<RevitElementView> _views;

    public RevitDocumentContext(Document doc)
    {
        Document = doc;
        _views = [];
    }

    /// <summary>
    /// The document currently backing the associated views.
    /// </summary>
    public Document Document { get; private set; }

    /// <summary>Swap in a new document reference (align. with Revit's document lifetime).</summary>
    public void UpdateDocument(Document doc)
    {
        Document = doc;
    }

    /// <summary>Register a view, i.e. to be notified of Revit element add/delete/modify events.</summary>
    internal void Register(RevitElementView view) => _views.Add(view);

    /// <summary>
    /// Deregister a view, e.g. if its corresponding Revit element has been deleted (and so further 
    /// notifications for this view are superfluous).
    /// </summary>
    internal void Unregister(RevitElementView view) => _views.Remove(view);

    /// <summary>
    /// Notify the registered views that elements have been modified in some way.
    /// </summary>
    /// <param name="modifiedIds">The IDs of the Revit elements that were modified (or deleted).</param>
    public void OnDocumentChanged(ICollection<ElementId> modifiedIds)
    {
        // Copy so dispatch is safe if a view unregisters itself in response.
        foreach (var view in _views.ToArray())
            view.OnDocumentChanged(modifiedIds);
    }
}

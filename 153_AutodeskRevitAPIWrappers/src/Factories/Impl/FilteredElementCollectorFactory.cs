using System.Diagnostics.CodeAnalysis;
using Autodesk.Extensions;
using Autodesk.Revit.API.Wrappers.DB;
using Autodesk.Revit.API.Wrappers.DB.Impl;
using Autodesk.Revit.DB;
using Document = Autodesk.Revit.DB.Document;

namespace Autodesk.Revit.API.Wrappers.Factories.Impl;

/// <summary>
///     Produces concrete instances of filtered element collector adapters.
/// </summary>
[ExcludeFromCodeCoverage]
public class FilteredElementCollectorFactory : IFilteredElementCollectorFactory
{
    private readonly IViewFactory _viewFactory;

    /// <summary>
    ///     The constructor.
    /// </summary>
    /// <param name="viewFactory">
    ///     <see cref="IViewFactory" />
    /// </param>
    public FilteredElementCollectorFactory(IViewFactory viewFactory)
    {
        _viewFactory = viewFactory;
    }

    /// <summary>
    ///     Gets a concrete instance of an <see cref="IFilteredElementCollector" /> implementation.
    /// </summary>
    /// <param name="document">
    ///     <see cref="Document" />
    /// </param>
    /// <returns>The newly instantiated element.</returns>
    public IFilteredElementCollector Create(IDocument document)
    {
        // Fails early on a null document, before the Revit collector is built.
        Check.IsNotNull(document, "document");
        // The cast requires the document to be an adapter from this library that wraps a Revit
        // Document.
        FilteredElementCollector revitInstance = new(document.ToRevit<Document>());
        // Hands on the view factory so that views found by the collector get their concrete
        // adapters.
        return new FilteredElementCollectorAdapter(revitInstance, _viewFactory);
    }
}

/*
 * Creates native DirectShape elements from wrapper arguments and returns them wrapped.
 */
using Autodesk.Extensions;

namespace Autodesk.Revit.API.Wrappers.DB.Impl;

/// <inheritdoc cref="IDirectShapeStatic" />
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
public class DirectShapeStaticAdapter : IDirectShapeStatic
{
    /// <inheritdoc />
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public IDirectShape CreateElement(IDocument document, IElementId elementId)
    {
        Check.IsNotNull(document, nameof(document));
        Check.IsNotNull(elementId, nameof(elementId));

        // Both arguments are unwrapped to a native Document and ElementId, and the new native
        // element is then wrapped in a fresh DirectShapeAdapter.
        var newDirectShape =
            Autodesk.Revit.DB.DirectShape.CreateElement(document.ToRevit<Autodesk.Revit.DB.Document>(),
                elementId.ToRevit<Autodesk.Revit.DB.ElementId>());

        return new DirectShapeAdapter(newDirectShape);
    }
}

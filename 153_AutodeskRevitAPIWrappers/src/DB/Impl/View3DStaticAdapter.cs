/*
 * Creates an isometric 3D view in a wrapped document from a wrapped view family type id and
 * returns the new view as a View3DAdapter.
 */
using System.Diagnostics.CodeAnalysis;
using Autodesk.Extensions;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.API.Wrappers.DB.Impl;

/// <inheritdoc cref="IView3DStatic" />
[ExcludeFromCodeCoverage]
public class View3DStaticAdapter : IView3DStatic
{
    /// <inheritdoc />
    public IView3D CreateIsometric(IDocument document, IElementId viewFamilyType)
    {
        // Both arguments are checked before either one is unwrapped.
        Check.IsNotNull(document);
        Check.IsNotNull(viewFamilyType);
        return new View3DAdapter(View3D.CreateIsometric(document.ToRevit<Document>(), viewFamilyType.ToRevit<ElementId>()));
    }
}

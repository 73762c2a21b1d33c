/*
 * Wraps a Revit Reference. The point and id properties build a new adapter on every read, and the
 * reference type is mapped to the wrapper enum with To.
 */
using System.Diagnostics.CodeAnalysis;

using Autodesk.Revit.API.Wrappers.Helpers;

namespace Autodesk.Revit.API.Wrappers.DB.Impl;

[ExcludeFromCodeCoverage]
public sealed class ReferenceAdapter(Reference instance) : RevitAdapter<Reference>(instance), IReference
{
    /// <summary>
    /// Disposes the wrapped Revit Reference itself, so later property reads go to a disposed
    /// object.
    /// </summary>
    public void Dispose() => Instance.Dispose();

    public IXYZ GlobalPoint => new XYZAdapter(Instance.GlobalPoint);

    public IElementId ElementId => new ElementIdAdapter(Instance.ElementId);

    public IElementId LinkedElementId => new ElementIdAdapter(Instance.LinkedElementId);

    public IUV UVPoint => new UVAdapter(Instance.UVPoint);

    public ElementReferenceType ElementReferenceType => Instance.ElementReferenceType.To<ElementReferenceType>();
}

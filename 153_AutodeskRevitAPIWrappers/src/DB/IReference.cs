using System;

namespace Autodesk.Revit.API.Wrappers.DB;

/// <summary>
///     This is an adapter for <see cref="Autodesk.Revit.DB.Reference" />
/// </summary>
public interface IReference : IRevitAdapter, IDisposable
{
    /// <summary>
    ///     For linked element references this is the point on the actual element, not the instance.
    /// </summary>
    IXYZ GlobalPoint { get; }

    /// <summary>
    ///     Element ID of the referenced element in the given document.
    /// </summary>
    IElementId ElementId { get; }

    /// <summary>
    ///     Element ID of the referenced element in the linked document.
    /// </summary>
    IElementId LinkedElementId { get; }

    /// <summary>
    ///     The U and V value returned is only valid if this is a surface reference.
    /// </summary>
    IUV UVPoint { get; }

    /// <summary>
    ///     Type of reference (linear, surface, etc.)
    /// </summary>
    ElementReferenceType ElementReferenceType { get; }
}

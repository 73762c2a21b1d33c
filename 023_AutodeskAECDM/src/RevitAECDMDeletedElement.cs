/*
 * Represents a removed Revit element as an entity with no components, whose Revit id gets a
 * "-deleted" suffix.
 */
using System;
using System.Collections.Generic;
using Autodesk.AECDM.TraversalAPI.Abstractions;

namespace Autodesk.AECDM;

/// <summary>
/// Represents an element that was deleted from Revit Model.
/// </summary>
public class RevitAECDMDeletedElement : EntityBase
{
    /// <summary>
    /// Example: Revit id 1234 becomes "1234-deleted". Components are null, so both accessors below
    /// throw instead of returning empty results.
    /// </summary>
    public RevitAECDMDeletedElement(string aecdmElementId, string revitElementId) : base(null,
        aecdmElementId, $"{revitElementId}-deleted")
    {
    }

    public override ComplexSingleBase GetComponent(string key)
    {
        throw new InvalidOperationException("Deleted Element doesn't have any components");
    }

    public override IReadOnlyList<string> GetComponentKeys()
    {
        throw new InvalidOperationException("Deleted Element doesn't have any components");
    }
}

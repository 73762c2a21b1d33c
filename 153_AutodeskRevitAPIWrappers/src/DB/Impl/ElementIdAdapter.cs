/*
 * Wraps a native ElementId and bases equality, hashing and ordering on its numeric Value. Distinct
 * adapters, or any IElementId implementation, with the same Value are therefore equal.
 */
using System;

namespace Autodesk.Revit.API.Wrappers.DB.Impl;

/// <inheritdoc cref="IElementId" />
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
public sealed class ElementIdAdapter : RevitAdapter<Autodesk.Revit.DB.ElementId>, IElementId,
    IEquatable<IElementId>,
    IComparable<IElementId>
{
    /// <inheritdoc />
    public ElementIdAdapter(Autodesk.Revit.DB.ElementId instance)
        : base(instance)
    {
    }

    /// <inheritdoc />
    public long Value => Instance.Value;

    /// <inheritdoc />
    public int CompareTo(IElementId? other)
    {
        if (other is null)
        {
            // A null other sorts before this id, so the result is positive.
            return 1;
        }

        // For example, Values 3 and 7 give a negative result, and 7 and 7 give zero.
        return Value.CompareTo(other.Value);
    }

    /// <inheritdoc />
    public override int GetHashCode() => Value.GetHashCode();

    /// <inheritdoc />
    public bool Equals(IElementId? other)
    {
        if (other is null)
        {
            return false;
        }

        return other.Value == Value;
    }

    /// <inheritdoc />
    public override bool Equals(object? obj)
    {
        return obj is IElementId elementIdAdapter && Equals(elementIdAdapter);
    }

    public static bool operator ==(ElementIdAdapter first, ElementIdAdapter second)
    {
        // Two null operands are equal, while a null left operand with a non-null right operand is
        // not.
        return first is null ? second is null : first.Equals(second);
    }

    public static bool operator !=(ElementIdAdapter first, ElementIdAdapter second)
    {
        return !(first == second);
    }
}

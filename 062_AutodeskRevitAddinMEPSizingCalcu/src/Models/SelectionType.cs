/*
 * Sorts a list of element traits into one closed set of selection outcomes: nothing selected, all
 * pipes, all ducts, or an incompatible mix with flags saying whether the kinds, the shapes or both
 * differ.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.Models;

public readonly record struct SelectionConflicts(bool MixedTypes, bool MixedShapes);

public abstract record SelectionType
{
    /// <summary>
    /// The private constructor makes the nested records the only possible subtypes.
    /// </summary>
    private SelectionType() { }

    public sealed record NoSizableSelected : SelectionType;

    public sealed record Duct : SelectionType;

    public sealed record Pipe : SelectionType;

    public sealed record IncompatibleElementsSelected(SelectionConflicts Conflicts) : SelectionType;
}

public readonly record struct ElementTraits(bool IsPipe, Type ShapeType);

public static class SelectionClassifier
{
    public static SelectionType Classify(IReadOnlyList<ElementTraits> elements)
    {
        if (elements.Count == 0)
        {
            return new SelectionType.NoSizableSelected();
        }

        bool hasPipes = elements.Any(e => e.IsPipe);
        bool hasDucts = elements.Any(e => !e.IsPipe);
        bool hasMixedTypes = hasPipes && hasDucts;
        // Shapes are compared by runtime Type, so any second distinct Type sets MixedShapes, even
        // when every element is a pipe.
        bool hasMixedShapes = elements.Select(e => e.ShapeType).Distinct().Count() > 1;

        if (hasMixedTypes || hasMixedShapes)
        {
            return new SelectionType.IncompatibleElementsSelected(new SelectionConflicts(hasMixedTypes, hasMixedShapes));
        }

        return hasPipes
            ? new SelectionType.Pipe()
            : new SelectionType.Duct();
    }
}

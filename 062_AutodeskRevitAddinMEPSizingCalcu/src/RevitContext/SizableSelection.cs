/*
 * Turns the raw Revit selection into sizable element wrappers plus a classification of the
 * selection. On each RevitSelection change it wraps the references with the injected function and
 * builds a pipe flag and profile type for each element. It classifies those traits and publishes
 * the new Type before the new Elements. The Elements setter owns the wrappers: once a new list
 * replaces the old one, every old wrapper is disposed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Autodesk.Revit.Addin.MEPSizingCalculator.Models;
using Autodesk.Revit.Addin.MEPSizingCalculator.RevitContext.ISizableElement;
using Autodesk.Revit.Addin.MEPSizingCalculator.ViewModels;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.RevitContext;

public sealed class SizableSelection : BaseViewModel
{
    private readonly Func<IReadOnlyList<Reference>, IReadOnlyList<ISizableElement.ISizableElement>> _wrap;

    private IReadOnlyList<ISizableElement.ISizableElement> _elements = [];
    private SelectionType _type = new SelectionType.NoSizableSelected();

    public IReadOnlyList<ISizableElement.ISizableElement> Elements
    {
        get => _elements;
        private set
        {
            // Keeps the old list so its wrappers can be disposed after the new list is accepted.
            // If SetProperty reports no change, nothing is disposed.
            IReadOnlyList<ISizableElement.ISizableElement> previous = _elements;
            if (!SetProperty(ref _elements, value))
            {
                return;
            }

            foreach (ISizableElement.ISizableElement sizable in previous)
            {
                sizable.Dispose();
            }
        }
    }

    public SelectionType Type
    {
        get => _type;
        private set => SetProperty(ref _type, value);
    }

    public SizableSelection(
        RevitSelection raw,
        Func<IReadOnlyList<Reference>, IReadOnlyList<ISizableElement.ISizableElement>> wrap)
    {
        _wrap = wrap;
        raw.PropertyChanged += OnRawChanged;
    }

    private void OnRawChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (sender is not RevitSelection raw)
            return;

        IReadOnlyList<Reference>? refs = raw.Current;
        // A null selection resets Type to no-sizable and sets an empty list, which also disposes
        // the wrappers held before.
        if (refs is null)
        {
            Type = new SelectionType.NoSizableSelected();
            Elements = [];
            return;
        }

        IReadOnlyList<ISizableElement.ISizableElement> wrapped = _wrap(refs);

        // Classification uses only the pipe flag and the runtime type of each element's profile,
        // not the profile's dimensions.
        List<ElementTraits> traits = wrapped.Select(el =>
                new ElementTraits(
                    IsPipe:      el.IsPipe,
                    ShapeType: el.Profile.GetType()))
            .ToList();

        // Type is set before Elements, so handlers of the Type change still see the previous
        // elements.
        Type = SelectionClassifier.Classify(traits);

        Elements = wrapped;
    }
}

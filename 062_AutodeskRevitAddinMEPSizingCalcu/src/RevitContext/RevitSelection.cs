/*
 * Observable holder for the current list of Revit references, where null means nothing is
 * selected. Update and Clear go through SetProperty, so subscribers such as SizableSelection get a
 * change notification.
 */
using System.Collections.Generic;
using Autodesk.Revit.Addin.MEPSizingCalculator.ViewModels;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.RevitContext;

public sealed class RevitSelection : BaseViewModel
{
    private IReadOnlyList<Reference>? _current;

    public IReadOnlyList<Reference>? Current
    {
        get => _current;
        private set => SetProperty(ref _current, value);
    }

    public void Update(IReadOnlyList<Reference>? refs)
    {
        Current = refs;
    }

    public void Clear() => Current = null;
}

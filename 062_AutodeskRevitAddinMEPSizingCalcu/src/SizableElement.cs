using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.Addin.MEPSizingCalculator.Models;

namespace Autodesk.Revit.Addin.MEPSizingCalculator;

/// <summary>
/// Base class for an <see cref="ISizableElement"/> implementation.
/// </summary>
internal abstract class SizableElement<T> : RevitElementView<T>, ISizableElement
where T : Element
{
    public string StableRef { get; }

    Profile         _shape;
    double?         _flow;
    double?         _roughness;
    SizeConstraint  _possibleSizes;
    List<Profile>   _preferredSizes;

    public Profile Shape
    {
        get => _shape;
        // Shape uses a size comparison with a 1e-9 tolerance instead of equality, so tiny float
        // noise raises no change notification. The first assignment, while the field is still
        // null, always stores the value.
        protected set { if (_shape != null && _shape.SameSize(value, 1e-9)) return; _shape = value; OnPropertyChanged(nameof(Shape)); }
    }

    public double? Flow
    {
        get => _flow;
        protected set => SetProperty(ref _flow, value);
    }

    public double? Roughness
    {
        get => _roughness;
        protected set => SetProperty(ref _roughness, value);
    }

    public SizeConstraint PossibleSizes
    {
        get => _possibleSizes;
        protected set => SetProperty(ref _possibleSizes, value);
    }

    public List<Profile> PreferredSizes
    {
        get => _preferredSizes;
        protected set
        {
            // Lists are compared element by element, in order, with the same tolerance. A freshly
            // built but equal list therefore raises no notification, while the same sizes in a
            // different order do.
            if (SamePreferredSizes(_preferredSizes, value)) return;
            _preferredSizes = value;
            OnPropertyChanged();
        }
    }

    static bool SamePreferredSizes(List<Profile> a, List<Profile> b)
    {
        if (a == null || b == null) return ReferenceEquals(a, b);
        if (a.Count != b.Count) return false;
        for (int i = 0; i < a.Count; i++)
            if (!a[i].SameSize(b[i], 1e-9)) return false;
        return true;
    }

    public abstract bool IsPipe { get; }
    public abstract void ApplyProfile(Document doc, Profile newProfile);
}

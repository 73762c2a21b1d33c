/*
 * Base class holding the shared sizing state of a wrapped element: its stable reference, current
 * profile, flow, roughness, fluid properties and size lists. Subclasses fill these in their
 * RefreshFrom overrides through protected setters. The base element view finds the element again
 * from the stable reference each time it is needed. Profile and the two size collections use their
 * own tolerant comparisons, so a refresh that reads back equal sizes raises no PropertyChanged for
 * them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.Addin.MEPSizingCalculator.Models;
using Autodesk.Revit.Addin.MEPSizingCalculator.RevitContext.ElementViews;
using Autodesk.Revit.Addin.MEPSizingCalculator.Utils;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.RevitContext.ISizableElement
{
    /// <summary>
    /// Abstract base for any element on which a Sizing Calculator session can operate.
    /// Holds the stable ref, profile and size constraints; subclasses populate those.
    /// </summary>
    internal abstract class SizableElement<T> : RevitElementView<T>, ISizableElement
        where T : Element
    {
        /// <summary>
        /// Set from initialProfile in the constructor; the Profile setter calls SameSize on it, so
        /// it has to hold a profile before any setter runs.
        /// </summary>
        private Profile _profile = null!;
        private double? _flow;
        private double? _roughness;
        private double? _density;
        private double? _viscosity;
        private SizeConstraint? _possibleSizes;
        private List<(Profile profile, List<Warning> warnings)>? _preferredSizes;
        private IReadOnlyDictionary<Profile, Profile>? _nominalSizes;

        /// <summary>
        /// The resolver parses the stable reference in the given document and casts to T, so a
        /// missing element, or one of another type, resolves to null.
        /// </summary>
        protected SizableElement(
            RevitDocumentContext context,
            string stableRef,
            Profile initialProfile)
            : base(context, doc => doc.GetElement(Reference.ParseFromStableRepresentation(doc, stableRef)) as T)
        {
            StableRef = stableRef;
            _profile = initialProfile;
        }

        public string StableRef { get; }
        public abstract bool IsPipe { get; }

        public Profile Profile
        {
            get => _profile;
            protected set
            {
                // Sizes within 1e-9 of each other count as equal, so a re-read profile that
                // differs only by rounding raises no notification.
                if (_profile.SameSize(value, 1e-9))
                {
                    return;
                }

                _profile = value;
                OnPropertyChanged(nameof(Profile));
            }
        }

        public double? Flow { get => _flow; protected set => SetProperty(ref _flow, value); }
        public double? Roughness { get => _roughness; protected set => SetProperty(ref _roughness, value); }
        public double? Density { get => _density; protected set => SetProperty(ref _density, value); }
        public double? Viscosity { get => _viscosity; protected set => SetProperty(ref _viscosity, value); }

        public SizeConstraint? PossibleSizes { get => _possibleSizes; protected set => SetProperty(ref _possibleSizes, value); }

        public List<(Profile profile, List<Warning> warnings)>? PreferredSizes
        {
            get => _preferredSizes;
            protected set
            {
                // A new list object with the same contents is ignored, so rebuilding the list on
                // every refresh does not notify listeners.
                if (SamePreferredSizes(_preferredSizes, value))
                {
                    return;
                }

                _preferredSizes = value;
                OnPropertyChanged(nameof(PreferredSizes));
            }
        }

        public IReadOnlyDictionary<Profile, Profile>? NominalSizes
        {
            get => _nominalSizes;
            protected set
            {
                if (SameNominalSizes(_nominalSizes, value))
                {
                    return;
                }

                _nominalSizes = value;
                OnPropertyChanged(nameof(NominalSizes));
            }
        }

        public abstract void ApplyProfile(Document doc, Profile newProfile);

        /// <summary>
        /// Empty collections, not null, are assigned, and the comparers treat these as a change
        /// from null. Density, Viscosity, Profile and PossibleSizes are left untouched.
        /// </summary>
        protected void ClearConnectedCurveSizingState()
        {
            Flow = null;
            Roughness = null;
            PreferredSizes = new List<(Profile, List<Warning>)>();
            NominalSizes = new Dictionary<Profile, Profile>();
        }

        private static bool SamePreferredSizes(
            List<(Profile profile, List<Warning> warnings)>? a,
            List<(Profile profile, List<Warning> warnings)>? b)
        {
            // Null (not yet known) equals only null.
            if (a is null || b is null)
            {
                return ReferenceEquals(a, b);
            }

            // The comparison is order-sensitive: the same profiles in a different order count as
            // different and raise a notification.
            if (a.Count != b.Count)
            {
                return false;
            }

            for (int i = 0; i < a.Count; i++)
            {
                if (!a[i].profile.SameSize(b[i].profile, 1e-9))
                {
                    return false;
                }

                // Warnings are compared pairwise in order, using Warning's default equality.
                if (!a[i].warnings.SequenceEqual(b[i].warnings))
                {
                    return false;
                }
            }

            return true;
        }

        private static bool SameNominalSizes(
            IReadOnlyDictionary<Profile, Profile>? a,
            IReadOnlyDictionary<Profile, Profile>? b)
        {
            // Null (not yet known) equals only null.
            if (a is null || b is null)
            {
                return ReferenceEquals(a, b);
            }

            if (a.Count != b.Count)
            {
                return false;
            }

            // Order does not matter here: each key of a is looked up in b using b's own key
            // comparer.
            foreach (var (key, value) in a)
            {
                if (!b.TryGetValue(key, out var other))
                {
                    return false;
                }

                // Values match when their sizes agree within 1e-9, so a value rebuilt with tiny
                // rounding differences is not reported as a change.
                if (!value.SameSize(other, 1e-9))
                {
                    return false;
                }
            }

            return true;
        }
    }
}

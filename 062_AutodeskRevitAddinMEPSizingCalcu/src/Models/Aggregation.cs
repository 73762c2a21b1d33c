/*
 * Reduces a list of optional per-member numbers to one three-way summary: nothing known yet,
 * values differ, or one shared value. Aggregation is the closed set of outcomes. AggregatedValue
 * keeps the latest input list and recomputes Result on each Update. It raises change notifications
 * for Values, Result and Value, so bound views and OverridableValue carriers can follow it. The
 * equality test can be swapped, and swapping it recomputes from the stored list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Autodesk.Revit.Addin.MEPSizingCalculator.Functional;
using Autodesk.Revit.Addin.MEPSizingCalculator.Utils;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.Models
{
    public abstract record Aggregation
    {
        /* ---------- cases ---------- */

        /// Not computable yet.
        public sealed record NotComputed : Aggregation;

        /// Multiple members, values disagree (beyond tolerance).
        public sealed record Varies : Aggregation;

        /// All members agree to within tolerance → single shared value.
        public sealed record Unanimous(double Value) : Aggregation;
    }

    public sealed class AggregatedValue : INotifyPropertyChanged, IMaybe<double>
    {
        // ── inputs ──
        public IReadOnlyList<double?> Values => _values;
        private IReadOnlyList<double?> _values = Array.Empty<double?>();

        // ── output ──
        public Aggregation Result
        {
            get => _result;
            private set
            {
                // Record equality compares contents, so assigning an equal outcome raises no
                // notification, such as a second NotComputed, or Unanimous(5) over Unanimous(5).
                if (_result == value) return;
                _result = value;
                OnPropertyChanged(nameof(Result));
                // Value is derived from Result, so it must be announced whenever Result changes.
                OnPropertyChanged(nameof(Value));
            }
        }
        private Aggregation _result = new Aggregation.NotComputed();

        /// <summary>
        /// Convenience for consumers that only care about the unanimous case.
        /// Null iff Result is NotComputed or Varies.
        /// </summary>
        public double? Value => Result is Aggregation.Unanimous u ? u.Value : null;

        private Func<double, double, bool> _valuesEqual;

        /// <summary>
        /// The default comparer delegates to Tolerance.WithinTolerence with the given tolerance.
        /// </summary>
        public AggregatedValue(double tolerance = 1e-9) : this((double a, double b) => Tolerance.WithinTolerence(a, b, tolerance)) {}

        public AggregatedValue(Func<double, double, bool> valuesEqual)
        {
            _valuesEqual = valuesEqual;
        }

        public void SetValuesEqualComparer(Func<double, double, bool> valuesEqual)
        {
            this._valuesEqual = valuesEqual;
            // Re-running Update on the stored list makes Result reflect the new comparer at once;
            // before any Update the list is empty, so the result stays NotComputed.
            Update(_values);
        }

        public void Update(IReadOnlyList<double?> values)
        {
            _values = values;
            OnPropertyChanged(nameof(Values));

            if (values.Count == 0)
            {
                Result = new Aggregation.NotComputed();
                return;
            }

            // No data at all across members.
            if (values.All(v => v is null))
            {
                Result = new Aggregation.NotComputed();
                return;
            }

            // Mixed null and non-null → can't claim "all agree".
            if (values.Any(v => v is null) && values.Any(v => v is not null))
            {
                Result = new Aggregation.Varies();
                return;
            }

            // All non-null. Check pairwise tolerance agreement.
            var valid = values.Select(v => v!.Value).ToList();
            // Each value is compared only with the first, so order can matter: with a comparer
            // accepting differences up to 1, [0.9, 0, 1.8] gives Unanimous(0.9) while [0, 0.9,
            // 1.8] gives Varies.
            var allAgree = valid.All(v => _valuesEqual(v, valid[0]));

            Result = allAgree ? new Aggregation.Unanimous(valid[0]) : new Aggregation.Varies();
        }


        public event PropertyChangedEventHandler? PropertyChanged;

        private void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string? name = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
}

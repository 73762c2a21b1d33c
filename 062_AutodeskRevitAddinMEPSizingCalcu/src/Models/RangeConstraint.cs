/*
 * Holds an optional min/max band that notifies bindings through BaseViewModel. It also raises the
 * internal Changed event whenever the enabled state or either bound actually changes.
 */
using System;
using Autodesk.Revit.Addin.MEPSizingCalculator.ViewModels;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.Models
{
    public sealed class RangeConstraint: BaseViewModel
    {
        internal event Action? Changed;

        private bool _isEnabled;
        private double _min;
        private double _max;

        public RangeConstraint(double defaultMin = 0.08333333333333333, double defaultMax = 2.0)
        {
            this._isEnabled = true;
            this._min = defaultMin;
            this._max = defaultMax;
        }

        public bool IsEnabled
        {
            get => _isEnabled;
            set { if (SetProperty(ref _isEnabled, value)) Changed?.Invoke(); }
        }

        public double Min
        {
            get => _min;
            set { if (SetProperty(ref _min, value)) Changed?.Invoke(); }
        }

        public double Max
        {
            get => _max;
            set { if (SetProperty(ref _max, value)) Changed?.Invoke(); }
        }

        /// <summary>
        /// A disabled constraint accepts everything; both bounds are inclusive with tol slack, so
        /// with Max 2 the value 2.0000000005 still passes.
        /// </summary>
        public bool InRange(double value, double tol = 1e-9)
            => !_isEnabled || (_min <= value + tol && value <= _max + tol);

    }
}

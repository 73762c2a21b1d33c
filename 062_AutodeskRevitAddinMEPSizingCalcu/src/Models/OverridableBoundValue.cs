/*
 * Exposes a settings-driven value through the overridable-value interface without ever reporting
 * an override. Value and OverrideValue both follow the last value given to Update, or the
 * constructor fallback when that value is null.
 */
using Autodesk.Revit.Addin.MEPSizingCalculator.Functional;
using Autodesk.Revit.Addin.MEPSizingCalculator.ViewModels;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.Models
{
    public sealed class OverridableBoundValue: BaseViewModel, IOverridableValue<double>
    {
        private double? _value;
        private readonly double _fallback;

        public OverridableBoundValue(double fallback)
        {
            this._value = fallback;
            this._fallback = fallback;
        }

        public double? UnderridingValue => _value;

        public bool IsOverride
        {
            get => false;
            // Assignments change nothing except raising a notification, so bindings re-read the
            // fixed false.
            set => OnPropertyChanged();
        }
        public double OverrideValue
        {
            get => _value ?? _fallback;
            set {}
        }
        public double Value => _value ?? _fallback;

        internal void Update(double? settingsValue)
        {
            // Equal input is skipped, so repeated refreshes with an unchanged setting raise no
            // notifications.
            if (_value == settingsValue)
            {
                return;
            }

            _value = settingsValue;
            OnPropertyChanged(nameof(UnderridingValue));
            OnPropertyChanged(nameof(OverrideValue));
            OnPropertyChanged(nameof(Value));
        }
    }
}

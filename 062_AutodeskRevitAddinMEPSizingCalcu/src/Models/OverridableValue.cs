/*
 * Chooses between a user-entered override and a value supplied by a notifying carrier such as
 * AggregatedValue, starting in override mode. The constructor subscribes to the carrier's Value
 * notifications and routes them to Refresh. Refresh forces override mode back on whenever the
 * carrier has no value, so Value always has something to return.
 */
using System.ComponentModel;
using Autodesk.Revit.Addin.MEPSizingCalculator.Functional;
using Autodesk.Revit.Addin.MEPSizingCalculator.ViewModels;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.Models
{
    public sealed partial class OverridableValue<V, T>: BaseViewModel, IOverridableValue<V>
        where V : struct
        where T : INotifyPropertyChanged, IMaybe<V>
    {
        private V _overrideValue;

        public T UnderridingValueCarrier { get; }
        public V? UnderridingValue { get => UnderridingValueCarrier.Value; }

        public OverridableValue(T valueCarrier, V defaultOverride)
        {
            this._UseOverride = true;
            this._overrideValue = defaultOverride;
            this.UnderridingValueCarrier = valueCarrier;

            UnderridingValueCarrier.PropertyChanged += (_, e) =>
            {
                if (e.PropertyName == nameof(IMaybe<V>.Value))
                {
                    Refresh();
                }
            };
        }

        public bool IsOverride
        {
            get => _UseOverride;
            set {
                if (!value)
                {
                    // Leaving override mode is refused while the carrier has no value, which keeps
                    // Value meaningful.
                    if (!UnderridingValue.HasValue) return;
                }
                if (!SetProperty(ref _UseOverride, value)) return;
                OnPropertyChanged(nameof(Value));
            }
        }

        public V OverrideValue
        {
            get => _overrideValue;
            set
            {
                if (!SetProperty(ref _overrideValue, value)) return;
                if (_UseOverride) OnPropertyChanged(nameof(Value));
            }
        }

        /// <summary>
        /// Outside override mode, a missing carrier value still falls back to the override value.
        /// </summary>
        public V Value => _UseOverride ? _overrideValue : (UnderridingValue ?? _overrideValue);

        private void Refresh()
        {
            OnPropertyChanged(nameof(UnderridingValue));
            if (!UnderridingValue.HasValue)
            {
                // Override mode is not switched off here when a value reappears; it stays on until
                // IsOverride is set to false.
                IsOverride = true;
            }
            else if (!_UseOverride)
            {
                OnPropertyChanged(nameof(Value));
            }
        }
    }
}

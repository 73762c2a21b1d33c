using System;
using System.ComponentModel;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.ViewModels;

/// <summary>
/// A value that can be calculated from the model OR manually overridden.
/// Provides Calculated/Override toggle for the UI.
/// </summary>
public sealed class OverridableValue : BaseViewModel
{
    private readonly Func<double?> _getCalculated;
    private bool _hasCalculated;

    public OverridableValue(
        INotifyPropertyChanged source,
        Func<double?> getCalculated,
        double defaultOverride = 1.0)
    {
        _getCalculated = getCalculated;
        _overrideValue = defaultOverride;
        // Cached so Refresh raises HasCalculatedValue only when availability actually flips.
        _hasCalculated = getCalculated() != null;

        // Any property change on the source re-checks the calculated value.
        source.PropertyChanged += (_, _) => Refresh();
    }

    private void Refresh()
    {
        bool hasCalc = _getCalculated() != null;
        if (_hasCalculated != hasCalc)
        {
            _hasCalculated = hasCalc;
            OnPropertyChanged(nameof(HasCalculatedValue));
        }

        // When the calculated value disappears in calculated mode, this switches to manual so
        // EffectiveValue never has to read a missing value.
        if (!_isOverride)
        {
            if (hasCalc)
                OnPropertyChanged(nameof(EffectiveValue));
            else
                IsOverride = true; // auto-switch: calculated vanished, force manual
        }
    }

    /// <summary>Whether the project model provides a valid calculated value.</summary>
    public bool HasCalculatedValue => _hasCalculated;

    /// <summary>
    /// Starts in override mode even when a calculated value exists, so the model value is used only
    /// after the user switches.
    /// </summary>
    private bool _isOverride = true;

    /// <summary>True = manual override active, false = calculated from model.</summary>
    public bool IsOverride
    {
        get => _isOverride;
        set
        {
            // Switching to calculated is refused while the model gives no value, so false is
            // ignored and the toggle stays on override.
            if (!value && !_hasCalculated) return; // cannot switch to calculated
            if (!SetProperty(ref _isOverride, value)) return;
            OnPropertyChanged(nameof(EffectiveValue));
        }
    }

    private double _overrideValue;

    /// <summary>Manual override value (active when IsOverride = true).</summary>
    public double OverrideValue
    {
        get => _overrideValue;
        // EffectiveValue is raised only in override mode, because otherwise the manual value is
        // not the one in use.
        set { if (SetProperty(ref _overrideValue, value) && _isOverride) OnPropertyChanged(nameof(EffectiveValue)); }
    }

    /// <summary>The value that sizing logic should use (calculated or overridden).</summary>
    public double EffectiveValue => _isOverride
        ? _overrideValue
        : _getCalculated() ?? DbgWarn.AndReturn(0, "Calculated mode active but no value", "Alex Sample", "2026-04-24");
}

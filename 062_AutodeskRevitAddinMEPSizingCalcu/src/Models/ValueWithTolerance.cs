/*
 * An enabled/disabled upper limit given as a value and a percentage multiplier, raising Changed
 * whenever a setting really changes.
 */
using System;

using Autodesk.Revit.Addin.MEPSizingCalculator.ViewModels;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.Models;

public sealed class ValueWithTolerance: BaseViewModel
{
  private bool _isEnabled;
  private double _value;
  private double _multiplier;

  /// <summary>
  /// By default the limit is enabled, and a multiplier of 100 percent leaves the value as it is.
  /// </summary>
  public ValueWithTolerance(double defualtValue = 1.0)
  {
    _isEnabled = true;
    _value = defualtValue;
    _multiplier = 100.0;
  }

  public bool IsEnabled
  {
    get => _isEnabled;
    set { if (SetProperty(ref _isEnabled, value)) Changed?.Invoke(); }
  }

  public double Value
  {
    get => _value;
    set { if (SetProperty(ref _value, value)) Changed?.Invoke(); }
  }

  public double Multiplier
  {
    get => _multiplier;
    set { if (SetProperty(ref _multiplier, value)) Changed?.Invoke(); }
  }

  internal event Action? Changed;

  /// <summary>
  /// The value scaled by the multiplier as a percentage; a value of 2 with a multiplier of 150
  /// gives 3.
  /// </summary>
  public double EffectiveLimit(bool withMultiplier) =>
    withMultiplier ? Value * Multiplier / 100.0 : Value;

  /// <summary>
  /// Disabled limits pass everything; enabled ones check only the upper side, so 3.0000000001
  /// passes a limit of 3 with the default tolerance.
  /// </summary>
  public bool InRange(double value, double tol = 1e-9) =>
    !IsEnabled || value <= EffectiveLimit(true) + tol;
}

/*
 * Gives a two-way text box for a model double whose spec and units arrive through the same
 * multi-binding. Convert caches the spec and units in fields, which the overrides hand to the base
 * UnitConverter, and then formats the double. ConvertBack and Validate depend on that cache, so
 * until one successful Convert has run, ConvertBack writes nothing and Validate accepts any input.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using Autodesk.Revit.DB;
using UserInterfaceUtility.Framework.Converters;
using Autodesk.Revit.Addin.MEPSizingCalculator.Utils;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.Converters;

/// <summary>A twin of <c>UnitConverter</c> that takes its spec and units from the binding, exposing the interface <c>IMultiValueConverter</c> rather than <c>IValueConverter</c></summary>
public class UnitConverterLive : UnitConverter, IMultiValueConverter
{
  /// <summary>
  /// Null until Convert receives a double, a spec and units.
  /// </summary>
  private ForgeTypeId _lastSpec;
  private Units _lastUnits;

  protected override ForgeTypeId GetSpecTypeId() => _lastSpec;
  protected override Units GetUnits() => _lastUnits;

  public UnitConverterLive() => OverrideAccuracy = false;

  /// <summary>
  /// Keeps the base parsing options but lets every value through, so parsing does not reject input
  /// by range.
  /// </summary>
  protected override ValueParsingOptions GetValueParsingOptions()
  {
    var options = base.GetValueParsingOptions();
    options.AllowedValues = AllowedValues.All;
    return options;
  }

  // ---------------------------------------------------------------------------
  // Multi-value binding pattern:
  //   values[0]: model double (Source, mode=TwoWay)
  //   values[1]: ForgeTypeId  (Source, mode=OneTime)
  //   values[2]: Units
  // ---------------------------------------------------------------------------

  public object Convert(
    object?[] values,
    Type targetType,
    object? parameter,
    CultureInfo culture)
  {
    // While any of exactly three bindings is unresolved, WPF gets UnsetValue and uses its
    // fallback.
    if (values.Length is 3 && values.Any(v => v == DependencyProperty.UnsetValue))
      return DependencyProperty.UnsetValue;

    // Needs at least three values in the order double, spec, units; extra values are ignored.
    if (values is not [double modelValue, ForgeTypeId spec, Units units, ..])
    {
      DbgWarn.Message("incorrect use of converter");
      return DependencyProperty.UnsetValue;
    }

    _lastSpec  = spec;
    _lastUnits = units;

    return FormatValue(modelValue);
  }

  public object[] ConvertBack(
    object value,
    Type[] targetTypes,
    object? parameter,
    CultureInfo culture)
  {
    // Binding.DoNothing in slots 1 and 2 stops the spec and units from ever being written back;
    // only slot 0 can change.
    if (_lastSpec is null || _lastUnits is null || value is not string stringValue)
      return [DependencyProperty.UnsetValue, Binding.DoNothing, Binding.DoNothing];

    // On a successful parse the number goes to the model double; otherwise UnsetValue leaves the
    // model as it was.
    return ParseValue(stringValue, out var v, out _)
      ? [v, Binding.DoNothing, Binding.DoNothing]
      : [DependencyProperty.UnsetValue, Binding.DoNothing, Binding.DoNothing];
  }

  /// <summary>
  /// Before any spec or units have been cached, input is accepted rather than checked without a
  /// spec.
  /// </summary>
  public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    => (_lastSpec is null || _lastUnits is null)
        ? ValidationResult.ValidResult
        : base.Validate(value, cultureInfo);
}

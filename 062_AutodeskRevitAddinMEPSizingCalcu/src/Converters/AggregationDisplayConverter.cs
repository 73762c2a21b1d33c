/*
 * Formats an aggregated value for a WPF multi-binding whose values are the aggregation result, a
 * ForgeTypeId spec and a Units object. Convert stores the spec and units in fields, and the
 * overridden GetSpecTypeId and GetUnits return whatever the latest Convert stored. It then picks
 * the display text by the aggregation case. ConvertBack throws, so only one-way bindings work.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

using Autodesk.Revit.DB;
using UserInterfaceUtility.Framework.Converters;
using Autodesk.Revit.Addin.MEPSizingCalculator.Utils;
using Autodesk.Revit.Addin.MEPSizingCalculator.Properties;
using static Autodesk.Revit.Addin.MEPSizingCalculator.Models.Aggregation;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.Converters;

/// <summary>Receives a pre-aggregated (AggregationResult double, ForgeTypeId spec,
/// Units) triple and delegates formatting to UnitConverter.</summary>
public sealed class AggregationDisplayConverter : UnitConverter, IMultiValueConverter
{
  /// <summary>
  /// Null until the first Convert with well-formed values; each later call overwrites them.
  /// </summary>
  private ForgeTypeId _lastSpec;
  private Units       _lastUnits;

  protected override ForgeTypeId GetSpecTypeId() => _lastSpec;

  protected override Units GetUnits() => _lastUnits;

  public AggregationDisplayConverter() => OverrideAccuracy = false;

  public object Convert(
    object[] values,
    Type targetType,
    object? parameter,
    CultureInfo? culture)
  {
    // While any of exactly three bound values is still unresolved, UnsetValue tells WPF to use its
    // fallback instead of showing an error text.
    if (values.Length is 3 && values.Any(v => v == DependencyProperty.UnsetValue))
      return DependencyProperty.UnsetValue;

    // At least three values are needed, with the spec at index 1 and the units at index 2; any
    // extra values are ignored.
    if (values is not [_, ForgeTypeId spec, Units units, ..])
    {
      DbgWarn.Message("incorrect use of converter");
      return Resource.Value_NotComputed;
    }

    _lastSpec  = spec;
    _lastUnits = units;

    // Only a Unanimous result is formatted as a number; any other object, including null or a bare
    // double, shows the not-computed text.
    return values[0] switch
    {
      Unanimous u   => FormatValue(u.Value),
      Varies        => Resource.Value_Varies,
      NotComputed   => Resource.Value_NotComputed,
      _             => Resource.Value_NotComputed,
    };
  }

  public object[]? ConvertBack(
    object value,
    Type[]? targetTypes,
    object parameter,
    CultureInfo? culture)
    => throw new NotSupportedException();
}

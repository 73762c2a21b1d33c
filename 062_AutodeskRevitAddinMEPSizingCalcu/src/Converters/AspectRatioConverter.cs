/*
 * Turns an aspect ratio between a double and text, and also serves as a WPF validation rule.
 * Convert formats with up to two decimals. ConvertBack and Validate both parse through
 * TryParseAspectRatio, which uses Revit's UnitFormatUtils with a plain number spec and metric
 * units.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;

using Autodesk.Revit.DB;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.Converters;

public sealed class AspectRatioConverter : ValidationRule, IValueConverter
{
  /// <summary>
  /// Created once per converter and only used with SpecTypeId.Number, so no unit symbol is
  /// involved.
  /// </summary>
  private readonly Units _units = new(UnitSystem.Metric);

  public object? Convert(
    object value,
    Type targetType,
    object parameter,
    CultureInfo? culture)
  {
    if (value is not double d)
      return DependencyProperty.UnsetValue;

    // "0.##" drops trailing zeros: 4.0 shows as "4" and 1.256 as "1.26".
    return d.ToString("0.##", culture);
  }

  public object? ConvertBack(
    object value,
    Type targetType,
    object parameter,
    CultureInfo? culture)
  {
    // A non-string value or a failed parse returns UnsetValue, so the bound source keeps its old
    // value.
    if (value is not string s || !TryParseAspectRatio(s, out var result, out _))
      return DependencyProperty.UnsetValue;

    return result;
  }

  public override ValidationResult Validate(object value, CultureInfo cultureInfo)
  {
    // A non-string value fails validation with no error message.
    if (value is not string s)
      return new(false, null);

    if (TryParseAspectRatio(s, out _, out var error))
      return ValidationResult.ValidResult;

    return new(false, error);
  }

  private bool TryParseAspectRatio(string text, out double value, out string parseError)
  {
    // AllowedValues.All puts no restriction on the range of values at parse time.
    var options = new ValueParsingOptions
    {
      AllowedValues = AllowedValues.All 
    };
    
    return UnitFormatUtils.TryParse(
      _units, 
      SpecTypeId.Number, 
      text, 
      options, 
      out value, 
      out parseError);
  }
}

/*
 * Negates bool values in both directions.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.Converters;

internal sealed class InverseBoolConverter : IValueConverter
{
  /// <summary>
  /// Shared stateless instance, usable from XAML or code.
  /// </summary>
  public static readonly InverseBoolConverter Instance = new();

  /// <summary>
  /// Non-bool values, including null, pass through unchanged.
  /// </summary>
  public object Convert(object value, Type t, object p, CultureInfo c) =>
    value is bool b ? !b : value;

  public object ConvertBack(object value, Type t, object p, CultureInfo c) =>
    value is bool b ? !b : value;
}

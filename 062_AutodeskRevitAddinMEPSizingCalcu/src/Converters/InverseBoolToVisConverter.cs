/*
 * Maps true to Collapsed and anything else to Visible.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.Converters;

public class InverseBoolToVisConverter : IValueConverter
{
  /// <summary>
  /// False, null and non-bool values all give Visible.
  /// </summary>
  public object? Convert(object value, Type targetType, object parameter, CultureInfo culture)
    => value is bool b && b ? Visibility.Collapsed : Visibility.Visible;

  /// <summary>
  /// Only Collapsed maps back to true; Hidden and Visible give false.
  /// </summary>
  public object? ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    => value is Visibility v && v == Visibility.Collapsed;
}

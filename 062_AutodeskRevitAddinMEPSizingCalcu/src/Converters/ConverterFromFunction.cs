/*
 * Wraps a typed function as a one-way WPF value converter.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.Converters;

public class ConverterFromFunction<A, B>(Func<A, B> func) : IValueConverter
{
  /// <summary>
  /// A public field, so the function can be replaced after construction.
  /// </summary>
  public Func<A, B> Func = func;

  /// <summary>
  /// The cast throws if the value is not an A; a null result throws as well.
  /// </summary>
  public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    => Func.Invoke((A)value) ?? throw new InvalidOperationException("unexpected null");

  public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    => throw new InvalidOperationException("Only works 1 way");
}

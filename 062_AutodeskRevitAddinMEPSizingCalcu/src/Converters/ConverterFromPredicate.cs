/*
 * Wraps an object predicate as a one-way converter that yields a bool.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using Autodesk.Revit.Addin.MEPSizingCalculator.Utils;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.Converters;

public class ConverterFromPredicate(Predicate<object> predicate): IValueConverter
{
  public Predicate<object> Predicate = predicate;

  public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    => Predicate.Invoke(value);

  public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
  {
    // Instead of throwing, a back-conversion logs a debug warning and returns false.
    DbgWarn.Message("Only works 1 way");
    return false;
  }
}

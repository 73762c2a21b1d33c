/*
 * Converts any value to whether it is non-null.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.Converters;

internal sealed class NotNullConverter : IValueConverter
{
  /// <summary>
  /// Shared stateless instance.
  /// </summary>
  public static readonly NotNullConverter Instance = new();

  public object Convert(object? value, Type t, object? p, CultureInfo c) => value != null;

  public object ConvertBack(object value, Type t, object p, CultureInfo c)
    => throw new NotSupportedException();
}

/*
 * Converts a Revit double parameter to and from display text using the document's units for that
 * parameter's data type. The same instance also serves as a WPF validation rule. Both directions
 * and validation parse or format through the parameter definition, with format options fetched
 * fresh on each call, so a change to the project's units is picked up without rebuilding the
 * binding.
 */
namespace EnergyAnalysis.Dialogs.EnergySettings.Util;

using Autodesk.Revit.DB;
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using App = Autodesk.Revit.ApplicationServices.Application;

[ValueConversion(typeof(double), typeof(string))]
public class BuiltInParamConverter : ValidationRule, System.Windows.Data.IValueConverter
{
  private readonly Document _document;
  private readonly InternalDefinition _definition;
  public BuiltInParamConverter(Document document, InternalDefinition internalDefinition)
  {
    _document = document;
    _definition = internalDefinition;
  }

  object? System.Windows.Data.IValueConverter.Convert(object value, Type targetType, object? parameter, CultureInfo culture)
  {
    // The cast to double throws if the bound value is not a boxed double.
    return
      _definition.FormatStringOfDouble(
        _document, (double)value, GetFormatOptions());
  }

  object? System.Windows.Data.IValueConverter.ConvertBack(object value, Type targetType, object? parameter, CultureInfo culture)
  {
    // On a parse failure ConvertBack posts a debug warning and returns 0.0 instead of throwing.
    if (_definition.ScanStringOfDouble(
      _document, (string)value, GetFormatOptions(), out var intValue, out var _))
    {
      return intValue;
    }
    App.PostInHouseDbgWarn("unexpected ConvertBack result");
    return 0.0;
  }

  public override System.Windows.Controls.ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
  {
    // The same parse as ConvertBack, but here Revit's failure message becomes the validation error
    // shown to the user.
    if (_definition.ScanStringOfDouble(_document, (string)value, GetFormatOptions(),
    out var _, out string message))
    {
      return new System.Windows.Controls.ValidationResult(true, null);
    }
    return new System.Windows.Controls.ValidationResult(false, message);
  }

  private FormatOptions GetFormatOptions()
  {
    // Looks up the format options that the document's units define for this parameter's spec type,
    // such as a length, so text is shown in the project's chosen unit.
    return GetUnits().GetFormatOptions(GetSpecTypeId());
  }

  private Units GetUnits()
  {
    return _document.GetUnits();
  }

  private ForgeTypeId GetSpecTypeId()
  {
    return _definition.GetDataType();
  }
}

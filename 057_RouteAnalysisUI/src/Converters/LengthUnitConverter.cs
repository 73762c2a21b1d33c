using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Autodesk.Revit.DB;

namespace RouteAnalysisUI.Converters
{
    /// <summary>
    /// Shows a length held in internal units in the document's length format and parses an
    /// entered length back. The settings dialogs set the shared document before binding.
    /// </summary>
    public class LengthUnitConverter : IValueConverter
    {
        public static Document Document { get; set; }

        public string FormatValue(double value)
        {
            return UnitFormatUtils.Format(Document.GetUnits(), SpecTypeId.Length, value, false);
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is double length ? UnitFormatUtils.Format(Document.GetUnits(), SpecTypeId.Length, length, true) : value;
        }

        /// <summary>
        /// Text that does not parse as a length gives no value, which the binding reports as a
        /// validation error.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (UnitFormatUtils.TryParse(Document.GetUnits(), SpecTypeId.Length, value as string ?? "", new ValueParsingOptions(), out double length, out string message))
            {
                return length;
            }

            return DependencyProperty.UnsetValue;
        }
    }
}

/*
 * Formats and converts length values using the unit settings of a static Revit document shared by
 * every instance. The base unit converter does the formatting from the overridden spec, units and
 * parsing options. The WPF Convert path turns a double into display text. The static helpers
 * convert raw numbers to and from Revit internal units through the document's display unit for a
 * given spec.
 */
using Autodesk.Revit.DB;
using System;
using System.Windows;
namespace Autodesk.EnergyModelGuide.Application.Utils
{
    public class LengthUnitConverter : UserInterfaceUtility.Framework.Converters.UnitConverter, System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// While this is null, the static helpers return their input unchanged and Convert shows a
        /// dash.
        /// </summary>
        public static Document Document { set; get; }

        protected override ForgeTypeId GetSpecTypeId()
        {
            return SpecTypeId.Length;
        }

        protected override Units GetUnits()
        {
            return Document?.GetUnits();
        }

        protected override ValueParsingOptions GetValueParsingOptions()
        {
            var options = base.GetValueParsingOptions();
            // Overrides the base parsing options so that parsing does not restrict the sign of the
            // value.
            options.AllowedValues = AllowedValues.All;
            return options;
        }

        public static double ConvertToInternalUnits(double val, ForgeTypeId typeId)
        {
            var units = Document?.GetUnits();
            if (units == null)
            {
                return val;
            }

            // Example: if the document shows lengths in millimetres, 1000 becomes about 3.28 in
            // Revit's internal feet.
            var formatOptions = units.GetFormatOptions(typeId);
            return UnitUtils.ConvertToInternalUnits(val, formatOptions.GetUnitTypeId());
        }

        public static double ConvertFromInternalUnits(double val, ForgeTypeId typeId)
        {
            var units = Document?.GetUnits();
            if (units == null)
            {
                return val;
            }

            var formatOptions = units.GetFormatOptions(typeId);
            return UnitUtils.ConvertFromInternalUnits(val, formatOptions.GetUnitTypeId());
        }


        public LengthUnitConverter() : base()
        {
        }
        #region IValueConverter Members

        object System.Windows.Data.IValueConverter.Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Do not attempt to convert anything other than a double.
            double val;
            if (value is double)
            {
                val = (double)value;
            }
            else
            {
                // UnsetValue tells the WPF binding that no value was produced, so the binding's
                // fallback is used instead.
                return DependencyProperty.UnsetValue;
            }

            // Ensure that we don't have any invalid state when we're starting.
            if (Document == null || GetUnits() == null || GetSpecTypeId() == null)
            {
                return "–";
            }

            try
            {
                return FormatValue(val);
            }
            catch
            {
                // Formatting failures become a marker string instead of propagating into the
                // binding.
                return "!ERR";
            }
        }
        #endregion
    }

}

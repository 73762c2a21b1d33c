using System;
using Autodesk.Revit.DB;
using System.Windows.Controls;
using System.Windows.Data;
using System.Runtime.CompilerServices;

namespace UserInterfaceUtility.Framework.Converters
{
    /// <summary>   
    /// An abstract class offering conversion between internal and display unit values.
    /// </summary>   
    public abstract class UnitConverter : ValidationRule, System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Implement this in each unit converter subclass. All other methods are 
        /// implemented in terms of this one.
        /// </summary>
        /// <returns></returns>
        protected abstract ForgeTypeId GetSpecTypeId();

        /// <summary>
        /// Implement this in each unit converter subclass. All other methods are 
        /// implemented in terms of this one.
        /// </summary>
        /// <returns></returns>
        protected abstract Units GetUnits();

        /// <summary>
        /// Defaults to seven decimal places of precision; only applied when OverrideAccuracy is
        /// true.
        /// </summary>
        protected double Accuracy { get; set; } = 0.0000001;
        /// <summary>
        /// True by default, so GetOverrideFormatOptions normally returns project options with
        /// Accuracy replaced rather than null.
        /// </summary>
        protected bool OverrideAccuracy { get; set; } = true; 
        /// <summary>
        /// Null means keep the project's digit grouping setting; a value forces grouping on or off.
        /// </summary>
        protected bool? UseDigitGrouping { get; set; } = null; // enhancement 128788
        /// <summary>
        /// When set, values are shown and parsed in this unit instead of the project's unit for the
        /// spec.
        /// </summary>
        protected ForgeTypeId OverrideFormatUnit { get; set; } = null;
        protected bool AppendUnitSymbol { get; set; } = true;

        /// <summary>
        /// Only takes effect when OverrideAccuracy is true and the format options allow suppressing
        /// trailing zeros.
        /// </summary>
        protected bool SuppressTrailingZeroes { get; set; } = true;

        /// <summary>
        /// Converts an internal double value to a formatted display string.
        /// </summary>
        /// <param name="value">The value as a double.</param>
        /// <returns></returns>
        public string FormatValue(double value)
        {
            // Units and spec come from the subclass on every call, so changes to project units are
            // picked up without caching.
            Units projectUnits = GetUnits();
            ForgeTypeId specTypeId = GetSpecTypeId();
            FormatValueOptions options = new FormatValueOptions
            {
                AppendUnitSymbol = AppendUnitSymbol
            };
            // Null means no override applies, and the project's own format options for the spec
            // are used unchanged.
            FormatOptions formatOptions = GetOverrideFormatOptions();
            if (formatOptions != null)
            {
                options.SetFormatOptions(formatOptions);
            }
            // The false argument marks the value as not for editing; the override options travel
            // through FormatValueOptions.
            return UnitFormatUtils.Format(projectUnits, specTypeId, value, false, options);
        }

        #region IValueConverter Members
        /// <summary>
        /// Interface method to implement IValueConverter.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        object System.Windows.Data.IValueConverter.Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // The cast throws if the bound source value is not a boxed double, including null.
            return FormatValue((double)value);
        }
        /// <summary>
        /// Interface method to implement IValueConverter.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        object System.Windows.Data.IValueConverter.ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // A parse failure is not reported here; the bound source receives 0, so Validate
            // should run first to reject bad input.
            double dVal;
            string error;
            // Parse the display value and return back internal value
            return ParseValue((string)value, out dVal, out error) ? dVal : 0;
        }
        #endregion

        #region ValidationRule Implementations
        /// <summary>
        /// Interface method to implement ValidationRule.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="cultureInfo"></param>
        /// <returns></returns>
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            string error;
            double dVal;
            // A null value passes the cast and goes on to ParseValue.
            if (!ParseValue((string)value, out dVal, out error))
            {
                // Invalid
                return new ValidationResult(false, error);
            }

            // Valid
            return new ValidationResult(true, null);
        }
        #endregion

        #region Private utility methods

        /// <summary>
        /// Virtual so subclasses can add parsing settings; the base carries over the same override
        /// options used when formatting.
        /// </summary>
        protected virtual ValueParsingOptions GetValueParsingOptions()
        {
            var options = new ValueParsingOptions();
            FormatOptions formatOptions = GetOverrideFormatOptions();
            if (formatOptions != null)
            {
                options.SetFormatOptions(formatOptions);
            }
            return options;
        }

        /// <summary>
        /// Parse a value string in the current display unit format into a double in internal units
        /// </summary>
        /// <param name="valueString"></param>
        /// <param name="dVal"></param>
        /// <param name="parseError"></param>
        /// <returns></returns>
        protected bool ParseValue(string valueString, out double dVal, out string parseError)
        {
            Units projectUnits = GetUnits();
            ForgeTypeId specTypeId = GetSpecTypeId();
            FormatOptions formatOptions = GetOverrideFormatOptions();
            // Falls back to project options so the grouping check below still has settings to
            // read.
            if (formatOptions == null)
            {
                formatOptions = projectUnits.GetFormatOptions(specTypeId);
            }

            string groupedString;
            // Group separators are removed before parsing, so a grouped display string such as
            // 1,234 parses as 1234.
            if (formatOptions.UseDigitGrouping)
            {
                groupedString = RemoveDigitalGrouping(projectUnits.DigitGroupingSymbol, valueString);
            }
            else
            {
                groupedString = valueString;
            }

            // Return parsed value in internal unit
            return UnitFormatUtils.TryParse(
                projectUnits, specTypeId, groupedString,
                GetValueParsingOptions(), out dVal, out parseError);
        }

        /// <summary>
        /// Returns null only when no override of any kind is set; otherwise a copy of the project
        /// options with the overrides applied.
        /// </summary>
        private FormatOptions GetOverrideFormatOptions()
        {
            if (!UseDigitGrouping.HasValue && !OverrideAccuracy && OverrideFormatUnit == null)  // use default accuracy if not overridden
            {
                return null;
            }
            FormatOptions formatOptions = GetUnits().GetFormatOptions(GetSpecTypeId());
            if (OverrideFormatUnit != null)
            {
                formatOptions.SetUnitTypeId(OverrideFormatUnit);
            }
            if (OverrideAccuracy)
            {
                formatOptions.Accuracy = Accuracy;
                // Setting SuppressTrailingZeros is only attempted when the unit allows it.
                if (formatOptions.CanSuppressTrailingZeros())
                {
                    formatOptions.SuppressTrailingZeros = SuppressTrailingZeroes;
                }
            }
            if (UseDigitGrouping.HasValue)
            {
                formatOptions.UseDigitGrouping = UseDigitGrouping.Value;
            }
            return formatOptions;
        }

        /// <summary>
        /// Strips the project's group separator from the input; unknown symbols leave the string
        /// unchanged.
        /// </summary>
        private static string RemoveDigitalGrouping(DigitGroupingSymbol symbol, string groupedString)
        {
            switch (symbol)
            {
                case DigitGroupingSymbol.Apostrophe:
                    return groupedString.Replace("'", "");
                case DigitGroupingSymbol.Comma:
                    return groupedString.Replace(",", "");
                case DigitGroupingSymbol.Dot:
                    // With dot grouping the comma is the decimal mark, so 1.234,5 becomes 1234,5;
                    // the comma stays as the project's decimal symbol.
                    return groupedString.Replace(".", "");
                case DigitGroupingSymbol.Space:
                    return groupedString.Replace(" ", "");
                default:
                    return groupedString;
            }
        }
        #endregion
    }
}

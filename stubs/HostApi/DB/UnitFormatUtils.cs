// Stand-in for the CAD host's data-model API: UnitFormatUtils, formats values for display and reads typed values.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Autodesk.Revit.DB
{
    public static class UnitFormatUtils
    {
        /// <summary>Display units per internal unit (feet), and their symbols.</summary>
        private static readonly Dictionary<string, (double Factor, string Symbol)> s_units = new Dictionary<string, (double, string)>
        {
            ["feet"] = (1, "'"), ["inches"] = (12, "\""), ["meters"] = (0.3048, " m"),
            ["decimeters"] = (3.048, " dm"), ["centimeters"] = (30.48, " cm"), ["millimeters"] = (304.8, " mm")
        };

        /// <summary>The value in the spec's display unit; the stand-in's documents show lengths in decimal feet without a symbol.</summary>
        public static string Format(Units units, ForgeTypeId specTypeId, double value, bool forEditing)
        {
            units.GetFormatOptions(specTypeId);
            return value.ToString("0.####", CultureInfo.InvariantCulture);
        }

        /// <summary>The value in the display unit of the given or the document's format options, rounded to their accuracy.</summary>
        public static string Format(Units units, ForgeTypeId specTypeId, double value, bool forEditing, FormatValueOptions options)
        {
            FormatOptions format = options?.GetFormatOptions() ?? units.GetFormatOptions(specTypeId);
            (double factor, string symbol) = UnitOf(format);
            double accuracy = format.Accuracy > 0 ? format.Accuracy : 1.0 / 256;
            int decimals = Math.Max(0, (int)Math.Ceiling(-Math.Log10(accuracy) - 1e-9));
            double shown = Math.Round(value * factor / accuracy) * accuracy;
            var culture = (NumberFormatInfo)CultureInfo.InvariantCulture.NumberFormat.Clone();
            culture.NumberGroupSeparator = units.DigitGroupingSymbol switch
            {
                DigitGroupingSymbol.Dot => ".", DigitGroupingSymbol.Space => " ", DigitGroupingSymbol.Apostrophe => "'", DigitGroupingSymbol.Tick => "`", _ => ","
            };
            if (units.DigitGroupingSymbol == DigitGroupingSymbol.Dot) culture.NumberDecimalSeparator = ",";
            string text = shown.ToString((format.UseDigitGrouping ? "#,0." : "0.") + new string(format.SuppressTrailingZeros ? '#' : '0', decimals), culture);
            return options?.AppendUnitSymbol == true ? text + symbol.Trim() : text;
        }

        /// <summary>Reads a value typed in the display unit (a trailing unit symbol is allowed) into internal units.</summary>
        public static bool TryParse(Units units, ForgeTypeId specTypeId, string stringToParse, out double value) =>
            TryParse(units, specTypeId, stringToParse, null, out value, out _);

        public static bool TryParse(Units units, ForgeTypeId specTypeId, string stringToParse, ValueParsingOptions options, out double value, out string message)
        {
            FormatOptions format = options?.GetFormatOptions() ?? units.GetFormatOptions(specTypeId);
            (double factor, string symbol) = UnitOf(format);
            string text = (stringToParse ?? "").Trim();
            if (symbol.Length > 0 && text.EndsWith(symbol.Trim(), StringComparison.Ordinal))
                text = text.Substring(0, text.Length - symbol.Trim().Length).Trim();
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double shown))
            {
                value = shown / factor;
                message = null;
                return true;
            }
            value = 0;
            message = "The value must be a number.";
            return false;
        }

        private static (double, string) UnitOf(FormatOptions format)
        {
            string id = format.GetUnitTypeId()?.TypeId ?? "";
            int colon = id.IndexOf(':'), dash = id.LastIndexOf('-');
            string name = colon >= 0 && dash > colon ? id.Substring(colon + 1, dash - colon - 1) : id;
            return s_units.TryGetValue(name, out var unit) ? unit : (1, "");
        }
    }
}

// Stand-in for the CAD host's data-model API: ForgeUnitsConverter, formats a value held in internal units in a unit, rounded to a precision.
using System;
using System.Globalization;

namespace Autodesk.Revit.DB
{
    public static class ForgeUnitsConverter
    {
        public static string FormatValue(double value, ForgeTypeId unitTypeId, double precision)
        {
            double converted = UnitUtils.ConvertFromInternalUnits(value, unitTypeId);
            if (precision > 0)
                converted = Math.Round(converted / precision) * precision;
            int decimals = precision > 0 && precision < 1 ? (int)Math.Ceiling(-Math.Log10(precision)) : 0;
            return converted.ToString("F" + decimals, CultureInfo.InvariantCulture);
        }
    }
}

// Stand-in for the CAD host's data-model API: the reading of value strings with unit symbols into internal units (feet).
using System.Collections.Generic;
using System.Globalization;

namespace Autodesk.Revit.DB
{
    internal static class ValueStrings
    {
        private static readonly Dictionary<string, double> s_toInternal = new Dictionary<string, double>
        {
            ["mm"] = 1 / 304.8, ["cm"] = 1 / 30.48, ["m"] = 1 / 0.3048, ["ft"] = 1, ["'"] = 1, ["in"] = 1 / 12.0, ["\""] = 1 / 12.0,
            ["°"] = System.Math.PI / 180, ["deg"] = System.Math.PI / 180
        };

        internal static bool TryParse(string text, out double value)
        {
            value = 0;
            if (string.IsNullOrWhiteSpace(text)) return false;
            string t = text.Trim();
            int end = 0;
            while (end < t.Length && (char.IsDigit(t[end]) || t[end] == '.' || t[end] == '-' || t[end] == '+' || t[end] == 'e' || t[end] == 'E')) end++;
            if (!double.TryParse(t.Substring(0, end), NumberStyles.Float, CultureInfo.InvariantCulture, out value)) return false;
            string unit = t.Substring(end).Trim();
            if (unit.Length == 0) return true;
            // An unknown unit still succeeds with the number unscaled, so "1' 6"" gives 1, whereas
            // the host reads feet and inches together.
            if (!s_toInternal.TryGetValue(unit, out double factor)) return true;
            value *= factor;
            return true;
        }
    }
}

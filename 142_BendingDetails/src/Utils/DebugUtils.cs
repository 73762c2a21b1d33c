using System;

namespace BendingDetails
{
    /// <summary>
    /// Tuning values of the unfold and offset algorithms. Each can be overridden for debugging by
    /// an environment variable of the same name; otherwise the shipped value is used.
    /// </summary>
    internal static class DebugUtils
    {
        private static double GetValue(string name, double defaultValue)
        {
            string text = Environment.GetEnvironmentVariable("BendingDetails_" + name);
            return double.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double value) ? value : defaultValue;
        }

        /// <summary>Extra degrees tried on top of the first rotation that unfolds a bar.</summary>
        public static int GetUnfoldDegreeToAdd() => (int)GetValue("UnfoldDegreeToAdd", 0);

        /// <summary>Clearance, in bar diameters, added to an offset between crossing segments.</summary>
        public static double GetOffsetNumberOfDiameters() => GetValue("OffsetNumberOfDiameters", 1);

        /// <summary>How many bar diameters around a curve end count as "near the end".</summary>
        public static double GetCloseToEndFactor() => GetValue("CloseToEndFactor", 1);
    }
}

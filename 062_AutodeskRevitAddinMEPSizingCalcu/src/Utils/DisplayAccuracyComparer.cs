/*
 * Builds equality tests for internal Revit values that compare them as the user would see them
 * displayed. Each value is converted to the unit of the current format options and rounded to the
 * display accuracy. The unit and accuracy are looked up once and cached until getUnits returns a
 * different Units object.
 */
using System;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.Utils
{
	internal static class DisplayAccuracyComparer
	{
		public static Func<double, double, bool> Create(
			Func<Units> getUnits,
			ForgeTypeId specTypeId)
		{
			// These captured variables persist across calls of the returned delegate and form its
			// cache.
			Units cachedUnits = null;
			ForgeTypeId cachedUnitTypeId = null;
			double cachedAccuracy = 0;

			return (a, b) =>
			{
				Units currentUnits = getUnits();
				// Compares by reference, so a different Units object refreshes the cache even if
				// its settings are equal, while changes made to the same object are not seen.
				if (!ReferenceEquals(currentUnits, cachedUnits))
				{
					cachedUnits = currentUnits;
					FormatOptions formatOptions = currentUnits.GetFormatOptions(specTypeId);
					cachedUnitTypeId = formatOptions.GetUnitTypeId();
					cachedAccuracy = formatOptions.Accuracy;
				}

				double convertedA = UnitUtils.ConvertFromInternalUnits(a, cachedUnitTypeId);
				double convertedB = UnitUtils.ConvertFromInternalUnits(b, cachedUnitTypeId);
				return RoundToAccuracy(convertedA, cachedAccuracy) == RoundToAccuracy(convertedB, cachedAccuracy);
			};
		}

		/// <summary>
		/// With accuracy 0.01, 1.234 gives 123.4, rounded to 123, then 1.23; 1.236 gives 124, then
		/// 1.24, so the two values differ.
		/// </summary>
		private static double RoundToAccuracy(double value, double accuracy)
		{
			// Written as !(accuracy > 0) so that zero, negative and NaN accuracies all skip
			// rounding and compare the raw converted values.
			if (!(accuracy > 0))
				return value;

			return Math.Round(value / accuracy, MidpointRounding.AwayFromZero) * accuracy;
		}
	}
}

// Stand-in for the CAD host's data-model API: UnitFormatUtils, formats values for display.
using System.Globalization;

namespace Autodesk.Revit.DB
{
    public static class UnitFormatUtils
    {
        /// <summary>The value in the spec's display unit; the stand-in's documents show lengths in decimal feet without a symbol.</summary>
        public static string Format(Units units, ForgeTypeId specTypeId, double value, bool forEditing)
        {
            units.GetFormatOptions(specTypeId);
            return value.ToString("0.####", CultureInfo.InvariantCulture);
        }
    }
}

// Stand-in for the precast library: the document's unit helpers, converting between internal values and display texts.
using System.Globalization;
using Autodesk.Revit.DB;

namespace Jalranix.RPCA
{
    public static class DocumentUnitExtensions
    {
        /// <summary>The value as text in internal units (the stand-in document has no display units).</summary>
        public static string doubleToDisplayUnitString(this Document document, double value, ForgeTypeId spec) =>
            value.ToString("0.####", CultureInfo.CurrentCulture);

        /// <summary>The unit symbol of the spec's values: internal units here ("ft" for lengths).</summary>
        public static string getUnitString(this Document document, ForgeTypeId spec) => spec.Equals(SpecTypeId.Length) ? "ft" : "";

        /// <summary>The value as text the configuration files use (invariant culture).</summary>
        public static string toStringCfg(this double value) => value.ToString("R", CultureInfo.InvariantCulture);

        /// <summary>The thickness of a precast element's assembly: its "Thickness" parameter, or 0.</summary>
        public static double thickness(this AssemblyInstance assembly) => assembly.LookupParameter("Thickness")?.AsDouble() ?? 0;

        /// <summary>The text's number, or 0 when it is none.</summary>
        public static double displayUnitStringToDouble(this Document document, string text, ForgeTypeId spec) =>
            double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out double value) ? value : 0;
    }
}

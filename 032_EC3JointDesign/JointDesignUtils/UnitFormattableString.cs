/*
 * Formats report text in the invariant culture, rewriting each double argument to at most three
 * decimals before the composite format is applied.
 */
using System.Globalization;

namespace JointDesignUtils
{
    /// <summary>Formats report texts with values: invariant culture, numbers to three decimals.</summary>
    public class UnitFormattableString
    {
        public UnitFormattableString(UnitsManager unitsManager)
        {
            UnitsManager = unitsManager;
        }

        public UnitsManager UnitsManager { get; }

        public string Format(string format, params object[] args)
        {
            object[] values = new object[args.Length];
            for (int i = 0; i < args.Length; i++)
                values[i] = args[i] is double d ? d.ToString("0.###", CultureInfo.InvariantCulture) : args[i];
            return string.Format(CultureInfo.InvariantCulture, format, values);
        }
    }
}

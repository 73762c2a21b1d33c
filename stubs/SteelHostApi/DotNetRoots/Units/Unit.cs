// Stand-in for the steel host's managed API: a unit of the drawing (lengths in millimetres).
using System.Globalization;

namespace Autodesk.AdvanceSteel.DotNetRoots.Units
{
    public class Unit
    {
        public enum eUnitType
        {
            kLength,
            kDistance,
            kAngle
        }

        public Unit(eUnitType type, string symbol)
        {
            UnitType = type;
            Symbol = symbol;
        }

        public eUnitType UnitType { get; }
        public string Symbol { get; }

        /// <summary>
        /// The flags are ignored: the value is formatted with up to two decimals in the current
        /// culture, while the host formats it by its unit settings.
        /// </summary>
        public string GetDisplayString(double value, bool a, bool b, bool c, bool d) => value.ToString("0.##", CultureInfo.CurrentCulture);

        public string GetDisplayString(double value, bool a, bool b, bool c, bool d, char separator, bool e, bool f) => GetDisplayString(value, a, b, c, d);

        public string GetDisplayString(double value, bool a, bool b, bool c) => value.ToString("0.##", CultureInfo.CurrentCulture);

        public bool IsValid(string text) => double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out _);

        public double GetDoubleValue(string text) => double.Parse(text, NumberStyles.Float, CultureInfo.CurrentCulture);
    }
}

// Stand-in for the steel host's roots COM library: a unit of measure (symbol and factor to the internal unit).
namespace DSCROOTSCOMLib
{
    public class Unit : IUnit, AstSTEELAUTOMATIONLib.IUnit
    {
        private string m_Symbol = "";
        private double m_Factor = 1;
        public string getSymbol() => m_Symbol;
        public void setSymbol(string symbol) => m_Symbol = symbol;
        public double getFactor() => m_Factor;
        public void setFactor(double factor) => m_Factor = factor;

        /// <summary>The internal value in this unit, two decimals, invariant culture; trailing zeros dropped when asked.</summary>
        public string GetDisplayString(double value, bool trimLastZeros, bool withSymbol = false, bool reserved = false)
        {
            string text = (value / m_Factor).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
            if (trimLastZeros && text.Contains(".")) text = text.TrimEnd('0').TrimEnd('.');
            return withSymbol ? text + " " + m_Symbol : text;
        }
    }
}

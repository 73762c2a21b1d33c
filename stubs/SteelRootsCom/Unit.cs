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
    }
}

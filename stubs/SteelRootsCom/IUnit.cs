// Stand-in for the steel host's roots COM library: the interface of a unit of measure.
namespace DSCROOTSCOMLib
{
    public interface IUnit
    {
        string getSymbol();
        void setSymbol(string symbol);
        double getFactor();
        void setFactor(double factor);
    }
}

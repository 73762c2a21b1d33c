// Stand-in for the steel host's roots COM library: the display units of a drawing (millimetres, kilograms, degrees, square metres).
namespace DSCROOTSCOMLib
{
    public class UnitsSet
    {
        public Unit UnitOfDistance { get; } = Make("mm", 1);
        public Unit UnitOfWeight { get; } = Make("kg", 1);
        public Unit UnitOfAngle { get; } = Make("deg", System.Math.PI / 180);
        public Unit UnitOfArea { get; } = Make("m2", 1e6);
        public Unit UnitOfAreaPerDistance { get; } = Make("m2/m", 1e3);
        public Unit UnitOfWeightPerDistance { get; } = Make("kg/m", 1e-3);

        private static Unit Make(string symbol, double factor)
        {
            var unit = new Unit();
            unit.setSymbol(symbol);
            unit.setFactor(factor);
            return unit;
        }
    }
}

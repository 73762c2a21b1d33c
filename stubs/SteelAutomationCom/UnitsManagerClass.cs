// Stand-in for the steel automation COM library: the document's units (N, N·m and mm, as the model stores values).
namespace AstSTEELAUTOMATIONLib
{
    public class UnitsManagerClass : IUnitsManager
    {
        private static void Set(IUnit unit, string symbol, double factor)
        {
            unit.setSymbol(symbol);
            unit.setFactor(factor);
        }

        public void getUnitOfMoment(IUnit unit) { Set(unit, "N·m", 1); }
        public void getUnitOfForce(IUnit unit) { Set(unit, "N", 1); }
        public void getUnitOfDistance(IUnit unit) { Set(unit, "mm", 1); }
    }
}

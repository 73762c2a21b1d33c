// Stand-in for the steel host's managed API: the unit settings of a drawing (millimetres, degrees).
namespace Autodesk.AdvanceSteel.DotNetRoots.Units
{
    public class UnitsSet
    {
        public Unit GetUnit(Unit.eUnitType type) => new Unit(type, type == Unit.eUnitType.kAngle ? "deg" : "mm");
    }
}

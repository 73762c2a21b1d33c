// Stand-in for the steel host's managed API: the units of a drawing database (millimetres, degrees).
namespace Autodesk.AdvanceSteel.DotNetRoots.Units
{
    public class DatabaseUnits
    {
        public Unit GetUnit(Unit.eUnitType type) => new Unit(type, type == Unit.eUnitType.kAngle ? "deg" : "mm");
    }
}

// Stand-in for the steel host's managed API: the unit settings of a drawing (millimetres, degrees).
namespace Autodesk.AdvanceSteel.DotNetRoots.Units
{
    public class UnitsSet : DatabaseUnits
    {
    }
}

// Stand-in for the steel host's managed API: the unit settings of a drawing.
namespace Autodesk.AdvanceSteel.DotNetRoots.Units
{
    public class UnitsSet
    {
    }
}

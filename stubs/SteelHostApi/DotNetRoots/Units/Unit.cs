// Stand-in for the steel host's managed API: a unit of the drawing.
namespace Autodesk.AdvanceSteel.DotNetRoots.Units
{
    public class Unit
    {
    }
}

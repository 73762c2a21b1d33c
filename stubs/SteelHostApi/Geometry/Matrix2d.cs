// Stand-in for the steel host's managed API: a 2D transformation (the placement of an arranger in its plane).
namespace Autodesk.AdvanceSteel.Geometry
{
    public class Matrix2d
    {
    }
}

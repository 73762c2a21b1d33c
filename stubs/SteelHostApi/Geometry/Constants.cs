// Stand-in for the steel host's geometry API: the geometric constants type (named by an alias; nothing used from it).
namespace Autodesk.AdvanceSteel.Geometry
{
    public static class Constants
    {
    }
}

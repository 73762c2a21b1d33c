// Stand-in for the steel host's geometry API: its namespace Autodesk.AdvanceSteel.Geometry.Curve, which parts import but use nothing from.
namespace Autodesk.AdvanceSteel.Geometry.Curve
{
    internal static class NamespaceAnchor
    {
    }
}

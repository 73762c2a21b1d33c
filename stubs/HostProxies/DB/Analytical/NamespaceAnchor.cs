// Stand-in for the CAD host's managed proxy layer: its namespace Proxy.DB.Analytical, which the parts import but use nothing from yet.
namespace Autodesk.Revit.Proxy.DB.Analytical;

internal static class NamespaceAnchor
{
}

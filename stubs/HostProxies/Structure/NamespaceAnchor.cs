// Stand-in for the CAD host's managed proxy layer: its namespace Proxy.Structure, which the parts import but use nothing from yet.
namespace Autodesk.Revit.Proxy.Structure;

internal static class NamespaceAnchor
{
}

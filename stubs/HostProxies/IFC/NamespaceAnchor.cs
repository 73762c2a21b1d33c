// Stand-in for the CAD host's managed proxy layer: its namespace Proxy.IFC, which the parts import but use nothing from yet.
namespace Autodesk.Revit.Proxy.IFC;

internal static class NamespaceAnchor
{
}

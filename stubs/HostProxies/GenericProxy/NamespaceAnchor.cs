// Stand-in for the CAD host's managed proxy layer: its namespace Proxy.GenericProxy, which the parts import but use nothing from yet.
namespace Autodesk.Revit.Proxy.GenericProxy;

internal static class NamespaceAnchor
{
}

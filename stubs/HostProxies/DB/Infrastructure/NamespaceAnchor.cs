// Stand-in for the CAD host's managed proxy layer: its namespace Proxy.DB.Infrastructure, which the parts import but use nothing from yet.
namespace Autodesk.Revit.Proxy.DB.Infrastructure;

internal static class NamespaceAnchor
{
}

// Stand-in for the CAD host's managed proxy layer: its namespace Proxy.Services, which the parts import but use nothing from yet.
namespace Autodesk.Revit.Proxy.Services;

internal static class NamespaceAnchor
{
}

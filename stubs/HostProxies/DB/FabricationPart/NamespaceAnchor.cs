// Stand-in for the CAD host's managed proxy layer: its namespace Proxy.DB.FabricationPart, which the parts import but use nothing from yet.
namespace Autodesk.Revit.Proxy.DB.FabricationPart;

internal static class NamespaceAnchor
{
}

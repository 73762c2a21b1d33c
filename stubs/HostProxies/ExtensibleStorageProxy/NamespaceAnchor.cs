// Stand-in for the CAD host's managed proxy layer: its namespace Proxy.ExtensibleStorageProxy, which the parts import but use nothing from yet.
namespace Autodesk.Revit.Proxy.ExtensibleStorageProxy;

internal static class NamespaceAnchor
{
}

// Stand-in for the CAD host's managed proxy layer: its namespace Proxy.ExtensibleStorageProxy.Schemas, which the parts import but use nothing from yet.
namespace Autodesk.Revit.Proxy.ExtensibleStorageProxy.Schemas;

internal static class NamespaceAnchor
{
}

// Stand-in for the CAD host's managed proxy layer: a type tag that picks the proxy-type converter overload.
namespace Autodesk.Revit.Proxy;

public struct _api_proxytype_tag_set
{
}

// Stand-in for the CAD host's managed proxy layer: a type tag that picks the public-type converter overload.
namespace Autodesk.Revit.Proxy;

public struct _api_publictype_tag_iset
{
}

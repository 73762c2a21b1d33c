// Stand-in for the CAD host's managed proxy layer: LinkLoadResultProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class LinkLoadResultProxy : APIObjectProxy
{
    protected LinkLoadResultProxy() { }
    public LinkLoadResultProxy(void* native) : base(native) { }
    public LinkLoadResultProxy(void* native, bool owned) : base(native, owned) { }
}

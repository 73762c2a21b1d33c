// Stand-in for the CAD host's managed proxy layer: BrowserOrganizationProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class BrowserOrganizationProxy : ElementProxy
{
    protected BrowserOrganizationProxy() { }
    public BrowserOrganizationProxy(void* native) : base(native) { }
    public BrowserOrganizationProxy(void* native, bool owned) : base(native, owned) { }
}

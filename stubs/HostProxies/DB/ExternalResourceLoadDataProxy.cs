// Stand-in for the CAD host's managed proxy layer: ExternalResourceLoadDataProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class ExternalResourceLoadDataProxy : APIObjectProxy
{
    protected ExternalResourceLoadDataProxy() { }
    public ExternalResourceLoadDataProxy(void* native) : base(native) { }
    public ExternalResourceLoadDataProxy(void* native, bool owned) : base(native, owned) { }
}

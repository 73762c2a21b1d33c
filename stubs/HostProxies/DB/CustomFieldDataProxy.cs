// Stand-in for the CAD host's managed proxy layer: CustomFieldDataProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class CustomFieldDataProxy : APIObjectProxy
{
    protected CustomFieldDataProxy() { }
    public CustomFieldDataProxy(void* native) : base(native) { }
    public CustomFieldDataProxy(void* native, bool owned) : base(native, owned) { }
}

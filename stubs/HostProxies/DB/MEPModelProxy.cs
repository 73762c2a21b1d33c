// Stand-in for the CAD host's managed proxy layer: MEPModelProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class MEPModelProxy : APIObjectProxy
{
    protected MEPModelProxy() { }
    public MEPModelProxy(void* native) : base(native) { }
    public MEPModelProxy(void* native, bool owned) : base(native, owned) { }
}

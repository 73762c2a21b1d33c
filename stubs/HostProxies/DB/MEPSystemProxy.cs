// Stand-in for the CAD host's managed proxy layer: MEPSystemProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class MEPSystemProxy : ElementProxy
{
    protected MEPSystemProxy() { }
    public MEPSystemProxy(void* native) : base(native) { }
    public MEPSystemProxy(void* native, bool owned) : base(native, owned) { }
}

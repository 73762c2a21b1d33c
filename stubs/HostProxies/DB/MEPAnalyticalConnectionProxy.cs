// Stand-in for the CAD host's managed proxy layer: MEPAnalyticalConnectionProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class MEPAnalyticalConnectionProxy : ElementProxy
{
    protected MEPAnalyticalConnectionProxy() { }
    public MEPAnalyticalConnectionProxy(void* native) : base(native) { }
    public MEPAnalyticalConnectionProxy(void* native, bool owned) : base(native, owned) { }
}

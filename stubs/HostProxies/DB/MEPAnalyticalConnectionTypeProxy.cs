// Stand-in for the CAD host's managed proxy layer: MEPAnalyticalConnectionTypeProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class MEPAnalyticalConnectionTypeProxy : ElementTypeProxy
{
    protected MEPAnalyticalConnectionTypeProxy() { }
    public MEPAnalyticalConnectionTypeProxy(void* native) : base(native) { }
    public MEPAnalyticalConnectionTypeProxy(void* native, bool owned) : base(native, owned) { }
}

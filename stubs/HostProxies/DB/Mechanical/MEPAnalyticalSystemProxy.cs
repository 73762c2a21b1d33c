// Stand-in for the CAD host's managed proxy layer: MEPAnalyticalSystemProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Mechanical;

public unsafe class MEPAnalyticalSystemProxy : ElementProxy
{
    protected MEPAnalyticalSystemProxy() { }
    public MEPAnalyticalSystemProxy(void* native) : base(native) { }
    public MEPAnalyticalSystemProxy(void* native, bool owned) : base(native, owned) { }
}

// Stand-in for the CAD host's managed proxy layer: AirSystemDataProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Mechanical;

public unsafe class AirSystemDataProxy : APIObjectProxy
{
    protected AirSystemDataProxy() { }
    public AirSystemDataProxy(void* native) : base(native) { }
    public AirSystemDataProxy(void* native, bool owned) : base(native, owned) { }
}

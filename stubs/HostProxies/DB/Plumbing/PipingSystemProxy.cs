// Stand-in for the CAD host's managed proxy layer: PipingSystemProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Plumbing;

public unsafe class PipingSystemProxy : MEPSystemProxy
{
    protected PipingSystemProxy() { }
    public PipingSystemProxy(void* native) : base(native) { }
    public PipingSystemProxy(void* native, bool owned) : base(native, owned) { }
}

// Stand-in for the CAD host's managed proxy layer: HostedSweepProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class HostedSweepProxy : ElementProxy
{
    protected HostedSweepProxy() { }
    public HostedSweepProxy(void* native) : base(native) { }
    public HostedSweepProxy(void* native, bool owned) : base(native, owned) { }
}

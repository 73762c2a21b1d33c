// Stand-in for the CAD host's managed proxy layer: HostedSweepTypeProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class HostedSweepTypeProxy : ElementTypeProxy
{
    protected HostedSweepTypeProxy() { }
    public HostedSweepTypeProxy(void* native) : base(native) { }
    public HostedSweepTypeProxy(void* native, bool owned) : base(native, owned) { }
}

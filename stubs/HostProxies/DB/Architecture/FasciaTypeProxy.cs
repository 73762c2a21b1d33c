// Stand-in for the CAD host's managed proxy layer: FasciaTypeProxy, a proxy over a native object.
using Autodesk.Revit.Proxy.DB;

namespace Autodesk.Revit.Proxy.DB.Architecture;

public unsafe class FasciaTypeProxy : HostedSweepTypeProxy
{
    protected FasciaTypeProxy() { }
    public FasciaTypeProxy(void* native) : base(native) { }
    public FasciaTypeProxy(void* native, bool owned) : base(native, owned) { }
}

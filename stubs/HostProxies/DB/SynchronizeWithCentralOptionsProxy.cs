// Stand-in for the CAD host's managed proxy layer: SynchronizeWithCentralOptionsProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class SynchronizeWithCentralOptionsProxy : APIObjectProxy
{
    protected SynchronizeWithCentralOptionsProxy() { }
    public SynchronizeWithCentralOptionsProxy(void* native) : base(native) { }
    public SynchronizeWithCentralOptionsProxy(void* native, bool owned) : base(native, owned) { }
}

// Stand-in for the CAD host's managed proxy layer: ForgeDataConnectionProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class ForgeDataConnectionProxy : APIObjectProxy
{
    protected ForgeDataConnectionProxy() { }
    public ForgeDataConnectionProxy(void* native) : base(native) { }
    public ForgeDataConnectionProxy(void* native, bool owned) : base(native, owned) { }
    public ForgeDataConnectionProxy(void* native, bool owned, System.Action<System.IntPtr> release) : base(native, owned, release) { }
}

// Stand-in for the CAD host's managed proxy layer: ConnectionSettingsProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class ConnectionSettingsProxy : APIObjectProxy
{
    protected ConnectionSettingsProxy() { }
    public ConnectionSettingsProxy(void* native) : base(native) { }
    public ConnectionSettingsProxy(void* native, bool owned) : base(native, owned) { }
    public ConnectionSettingsProxy(void* native, bool owned, System.Action<System.IntPtr> release) : base(native, owned, release) { }
}

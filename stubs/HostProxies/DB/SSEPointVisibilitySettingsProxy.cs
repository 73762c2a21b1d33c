// Stand-in for the CAD host's managed proxy layer: SSEPointVisibilitySettingsProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class SSEPointVisibilitySettingsProxy : ElementProxy
{
    protected SSEPointVisibilitySettingsProxy() { }
    public SSEPointVisibilitySettingsProxy(void* native) : base(native) { }
    public SSEPointVisibilitySettingsProxy(void* native, bool owned) : base(native, owned) { }
}

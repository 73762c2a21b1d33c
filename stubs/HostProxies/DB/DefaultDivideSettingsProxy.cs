// Stand-in for the CAD host's managed proxy layer: DefaultDivideSettingsProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class DefaultDivideSettingsProxy : ElementProxy
{
    protected DefaultDivideSettingsProxy() { }
    public DefaultDivideSettingsProxy(void* native) : base(native) { }
    public DefaultDivideSettingsProxy(void* native, bool owned) : base(native, owned) { }
}

// Stand-in for the CAD host's managed proxy layer: DuctSettingsProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Mechanical;

public unsafe class DuctSettingsProxy : ElementProxy
{
    protected DuctSettingsProxy() { }
    public DuctSettingsProxy(void* native) : base(native) { }
    public DuctSettingsProxy(void* native, bool owned) : base(native, owned) { }
}

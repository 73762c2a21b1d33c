// Stand-in for the CAD host's managed proxy layer: DuctSizeSettingsProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Mechanical;

public unsafe class DuctSizeSettingsProxy : ElementProxy
{
    protected DuctSizeSettingsProxy() { }
    public DuctSizeSettingsProxy(void* native) : base(native) { }
    public DuctSizeSettingsProxy(void* native, bool owned) : base(native, owned) { }
}

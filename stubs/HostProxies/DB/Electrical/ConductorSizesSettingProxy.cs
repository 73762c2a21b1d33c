// Stand-in for the CAD host's managed proxy layer: ConductorSizesSettingProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Electrical;

public unsafe class ConductorSizesSettingProxy : ElementProxy
{
    protected ConductorSizesSettingProxy() { }
    public ConductorSizesSettingProxy(void* native) : base(native) { }
    public ConductorSizesSettingProxy(void* native, bool owned) : base(native, owned) { }
}

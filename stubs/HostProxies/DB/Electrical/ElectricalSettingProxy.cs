// Stand-in for the CAD host's managed proxy layer: ElectricalSettingProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Electrical;

public unsafe class ElectricalSettingProxy : ElementProxy
{
    protected ElectricalSettingProxy() { }
    public ElectricalSettingProxy(void* native) : base(native) { }
    public ElectricalSettingProxy(void* native, bool owned) : base(native, owned) { }
}

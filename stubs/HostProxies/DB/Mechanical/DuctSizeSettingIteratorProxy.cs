// Stand-in for the CAD host's managed proxy layer: DuctSizeSettingIteratorProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Mechanical;

public unsafe class DuctSizeSettingIteratorProxy : APIObjectProxy
{
    protected DuctSizeSettingIteratorProxy() { }
    public DuctSizeSettingIteratorProxy(void* native) : base(native) { }
    public DuctSizeSettingIteratorProxy(void* native, bool owned) : base(native, owned) { }
}

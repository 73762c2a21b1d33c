// Stand-in for the CAD host's managed proxy layer: DuctFittingAndAccessoryPressureDropItemProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Mechanical;

public unsafe class DuctFittingAndAccessoryPressureDropItemProxy : APIObjectProxy
{
    protected DuctFittingAndAccessoryPressureDropItemProxy() { }
    public DuctFittingAndAccessoryPressureDropItemProxy(void* native) : base(native) { }
    public DuctFittingAndAccessoryPressureDropItemProxy(void* native, bool owned) : base(native, owned) { }
}

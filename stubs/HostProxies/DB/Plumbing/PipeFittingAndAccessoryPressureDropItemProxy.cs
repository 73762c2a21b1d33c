// Stand-in for the CAD host's managed proxy layer: PipeFittingAndAccessoryPressureDropItemProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Plumbing;

public unsafe class PipeFittingAndAccessoryPressureDropItemProxy : APIObjectProxy
{
    protected PipeFittingAndAccessoryPressureDropItemProxy() { }
    public PipeFittingAndAccessoryPressureDropItemProxy(void* native) : base(native) { }
    public PipeFittingAndAccessoryPressureDropItemProxy(void* native, bool owned) : base(native, owned) { }
}

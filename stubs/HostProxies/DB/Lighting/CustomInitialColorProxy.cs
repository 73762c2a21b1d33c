// Stand-in for the CAD host's managed proxy layer: CustomInitialColorProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Lighting;

public unsafe class CustomInitialColorProxy : APIObjectProxy
{
    protected CustomInitialColorProxy() { }
    public CustomInitialColorProxy(void* native) : base(native) { }
    public CustomInitialColorProxy(void* native, bool owned) : base(native, owned) { }
}

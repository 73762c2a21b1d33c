// Stand-in for the CAD host's managed proxy layer: AngularDimensionProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class AngularDimensionProxy : ElementProxy
{
    protected AngularDimensionProxy() { }
    public AngularDimensionProxy(void* native) : base(native) { }
    public AngularDimensionProxy(void* native, bool owned) : base(native, owned) { }
}

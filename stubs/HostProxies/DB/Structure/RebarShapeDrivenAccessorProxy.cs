// Stand-in for the CAD host's managed proxy layer: RebarShapeDrivenAccessorProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Structure;

public unsafe class RebarShapeDrivenAccessorProxy : APIObjectProxy
{
    protected RebarShapeDrivenAccessorProxy() { }
    public RebarShapeDrivenAccessorProxy(void* native) : base(native) { }
    public RebarShapeDrivenAccessorProxy(void* native, bool owned) : base(native, owned) { }
}

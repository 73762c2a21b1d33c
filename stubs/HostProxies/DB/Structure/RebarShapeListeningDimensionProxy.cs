// Stand-in for the CAD host's managed proxy layer: RebarShapeListeningDimensionProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Structure;

public unsafe class RebarShapeListeningDimensionProxy : APIObjectProxy
{
    protected RebarShapeListeningDimensionProxy() { }
    public RebarShapeListeningDimensionProxy(void* native) : base(native) { }
    public RebarShapeListeningDimensionProxy(void* native, bool owned) : base(native, owned) { }
}

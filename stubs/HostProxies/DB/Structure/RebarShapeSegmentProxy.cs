// Stand-in for the CAD host's managed proxy layer: RebarShapeSegmentProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Structure;

public unsafe class RebarShapeSegmentProxy : APIObjectProxy
{
    protected RebarShapeSegmentProxy() { }
    public RebarShapeSegmentProxy(void* native) : base(native) { }
    public RebarShapeSegmentProxy(void* native, bool owned) : base(native, owned) { }
}

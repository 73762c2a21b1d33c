// Stand-in for the CAD host's managed proxy layer: RebarShapeConstraintProjectedSegmentLengthProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Structure;

public unsafe class RebarShapeConstraintProjectedSegmentLengthProxy : RebarShapeConstraintProxy
{
    protected RebarShapeConstraintProjectedSegmentLengthProxy() { }
    public RebarShapeConstraintProjectedSegmentLengthProxy(void* native) : base(native) { }
    public RebarShapeConstraintProjectedSegmentLengthProxy(void* native, bool owned) : base(native, owned) { }
}

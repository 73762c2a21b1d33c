// Stand-in for the CAD host's managed proxy layer: RebarShapeConstraintSegmentLengthProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Structure;

public unsafe class RebarShapeConstraintSegmentLengthProxy : RebarShapeConstraintProxy
{
    protected RebarShapeConstraintSegmentLengthProxy() { }
    public RebarShapeConstraintSegmentLengthProxy(void* native) : base(native) { }
    public RebarShapeConstraintSegmentLengthProxy(void* native, bool owned) : base(native, owned) { }
}

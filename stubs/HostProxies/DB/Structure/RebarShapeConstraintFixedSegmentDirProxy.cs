// Stand-in for the CAD host's managed proxy layer: RebarShapeConstraintFixedSegmentDirProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Structure;

public unsafe class RebarShapeConstraintFixedSegmentDirProxy : RebarShapeConstraintProxy
{
    protected RebarShapeConstraintFixedSegmentDirProxy() { }
    public RebarShapeConstraintFixedSegmentDirProxy(void* native) : base(native) { }
    public RebarShapeConstraintFixedSegmentDirProxy(void* native, bool owned) : base(native, owned) { }
}

// Stand-in for the CAD host's managed proxy layer: RebarShapeConstraint180DegreeBendArcLengthProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Structure;

public unsafe class RebarShapeConstraint180DegreeBendArcLengthProxy : RebarShapeConstraintProxy
{
    protected RebarShapeConstraint180DegreeBendArcLengthProxy() { }
    public RebarShapeConstraint180DegreeBendArcLengthProxy(void* native) : base(native) { }
    public RebarShapeConstraint180DegreeBendArcLengthProxy(void* native, bool owned) : base(native, owned) { }
}

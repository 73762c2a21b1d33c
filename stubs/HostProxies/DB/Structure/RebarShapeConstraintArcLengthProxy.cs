// Stand-in for the CAD host's managed proxy layer: RebarShapeConstraintArcLengthProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Structure;

public unsafe class RebarShapeConstraintArcLengthProxy : RebarShapeConstraintProxy
{
    protected RebarShapeConstraintArcLengthProxy() { }
    public RebarShapeConstraintArcLengthProxy(void* native) : base(native) { }
    public RebarShapeConstraintArcLengthProxy(void* native, bool owned) : base(native, owned) { }
}

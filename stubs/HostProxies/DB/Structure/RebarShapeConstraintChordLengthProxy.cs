// Stand-in for the CAD host's managed proxy layer: RebarShapeConstraintChordLengthProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Structure;

public unsafe class RebarShapeConstraintChordLengthProxy : RebarShapeConstraintProxy
{
    protected RebarShapeConstraintChordLengthProxy() { }
    public RebarShapeConstraintChordLengthProxy(void* native) : base(native) { }
    public RebarShapeConstraintChordLengthProxy(void* native, bool owned) : base(native, owned) { }
}

// Stand-in for the CAD host's managed proxy layer: RebarShapeConstraint180DegreeDefaultBendProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Structure;

public unsafe class RebarShapeConstraint180DegreeDefaultBendProxy : RebarShapeConstraintProxy
{
    protected RebarShapeConstraint180DegreeDefaultBendProxy() { }
    public RebarShapeConstraint180DegreeDefaultBendProxy(void* native) : base(native) { }
    public RebarShapeConstraint180DegreeDefaultBendProxy(void* native, bool owned) : base(native, owned) { }
}

// Stand-in for the CAD host's managed proxy layer: RebarShapeConstraint180DegreeBendRadiusProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Structure;

public unsafe class RebarShapeConstraint180DegreeBendRadiusProxy : RebarShapeConstraintProxy
{
    protected RebarShapeConstraint180DegreeBendRadiusProxy() { }
    public RebarShapeConstraint180DegreeBendRadiusProxy(void* native) : base(native) { }
    public RebarShapeConstraint180DegreeBendRadiusProxy(void* native, bool owned) : base(native, owned) { }
}

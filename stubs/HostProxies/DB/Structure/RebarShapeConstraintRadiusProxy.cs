// Stand-in for the CAD host's managed proxy layer: RebarShapeConstraintRadiusProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Structure;

public unsafe class RebarShapeConstraintRadiusProxy : RebarShapeConstraintProxy
{
    protected RebarShapeConstraintRadiusProxy() { }
    public RebarShapeConstraintRadiusProxy(void* native) : base(native) { }
    public RebarShapeConstraintRadiusProxy(void* native, bool owned) : base(native, owned) { }
}

// Stand-in for the CAD host's managed proxy layer: RebarShapeConstraintAngleFromFixedDirProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Structure;

public unsafe class RebarShapeConstraintAngleFromFixedDirProxy : RebarShapeConstraintProxy
{
    protected RebarShapeConstraintAngleFromFixedDirProxy() { }
    public RebarShapeConstraintAngleFromFixedDirProxy(void* native) : base(native) { }
    public RebarShapeConstraintAngleFromFixedDirProxy(void* native, bool owned) : base(native, owned) { }
}

// Stand-in for the CAD host's managed proxy layer: RebarShapeConstraintDiameterProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Structure;

public unsafe class RebarShapeConstraintDiameterProxy : RebarShapeConstraintProxy
{
    protected RebarShapeConstraintDiameterProxy() { }
    public RebarShapeConstraintDiameterProxy(void* native) : base(native) { }
    public RebarShapeConstraintDiameterProxy(void* native, bool owned) : base(native, owned) { }
}

// Stand-in for the CAD host's managed proxy layer: RebarShapeConstraintSagittaLengthProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Structure;

public unsafe class RebarShapeConstraintSagittaLengthProxy : RebarShapeConstraintProxy
{
    protected RebarShapeConstraintSagittaLengthProxy() { }
    public RebarShapeConstraintSagittaLengthProxy(void* native) : base(native) { }
    public RebarShapeConstraintSagittaLengthProxy(void* native, bool owned) : base(native, owned) { }
}

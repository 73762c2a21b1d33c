// Stand-in for the CAD host's managed proxy layer: RebarShapeConstraintProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Structure;

public unsafe class RebarShapeConstraintProxy : APIObjectProxy
{
    protected RebarShapeConstraintProxy() { }
    public RebarShapeConstraintProxy(void* native) : base(native) { }
    public RebarShapeConstraintProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsRebarShapeConstraint() => NativeObject;
}

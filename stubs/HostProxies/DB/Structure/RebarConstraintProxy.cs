// Stand-in for the CAD host's managed proxy layer: RebarConstraintProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Structure;

public unsafe class RebarConstraintProxy : APIObjectProxy
{
    protected RebarConstraintProxy() { }
    public RebarConstraintProxy(void* native) : base(native) { }
    public RebarConstraintProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsRebarConstraint() => NativeObject;
}

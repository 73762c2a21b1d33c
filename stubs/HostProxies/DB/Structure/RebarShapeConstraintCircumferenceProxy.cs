// Stand-in for the CAD host's managed proxy layer: RebarShapeConstraintCircumferenceProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Structure;

public unsafe class RebarShapeConstraintCircumferenceProxy : RebarShapeConstraintProxy
{
    protected RebarShapeConstraintCircumferenceProxy() { }
    public RebarShapeConstraintCircumferenceProxy(void* native) : base(native) { }
    public RebarShapeConstraintCircumferenceProxy(void* native, bool owned) : base(native, owned) { }
}

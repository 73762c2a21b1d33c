// Stand-in for the CAD host's managed proxy layer: RebarShapeDefinitionByArcProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Structure;

public unsafe class RebarShapeDefinitionByArcProxy : RebarShapeDefinitionProxy
{
    protected RebarShapeDefinitionByArcProxy() { }
    public RebarShapeDefinitionByArcProxy(void* native) : base(native) { }
    public RebarShapeDefinitionByArcProxy(void* native, bool owned) : base(native, owned) { }
}

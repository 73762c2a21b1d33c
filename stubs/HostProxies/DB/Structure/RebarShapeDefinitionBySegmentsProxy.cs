// Stand-in for the CAD host's managed proxy layer: RebarShapeDefinitionBySegmentsProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Structure;

public unsafe class RebarShapeDefinitionBySegmentsProxy : RebarShapeDefinitionProxy
{
    protected RebarShapeDefinitionBySegmentsProxy() { }
    public RebarShapeDefinitionBySegmentsProxy(void* native) : base(native) { }
    public RebarShapeDefinitionBySegmentsProxy(void* native, bool owned) : base(native, owned) { }
}

// Stand-in for the CAD host's managed proxy layer: RebarShapeVertexProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Structure;

public unsafe class RebarShapeVertexProxy : APIObjectProxy
{
    protected RebarShapeVertexProxy() { }
    public RebarShapeVertexProxy(void* native) : base(native) { }
    public RebarShapeVertexProxy(void* native, bool owned) : base(native, owned) { }
}

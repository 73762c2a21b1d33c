// Stand-in for the CAD host's managed proxy layer: TritonMeshGeometryProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class TritonMeshGeometryProxy : APIObjectProxy
{
    protected TritonMeshGeometryProxy() { }
    public TritonMeshGeometryProxy(void* native) : base(native) { }
    public TritonMeshGeometryProxy(void* native, bool owned) : base(native, owned) { }
    public TritonMeshGeometryProxy(void* native, bool owned, System.Action<System.IntPtr> release) : base(native, owned, release) { }
}

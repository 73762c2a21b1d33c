// Stand-in for the CAD host's managed proxy layer: FaceWallProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class FaceWallProxy : ElementProxy
{
    protected FaceWallProxy() { }
    public FaceWallProxy(void* native) : base(native) { }
    public FaceWallProxy(void* native, bool owned) : base(native, owned) { }
}

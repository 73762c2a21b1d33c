// Stand-in for the CAD host's managed proxy layer: FaceToposolidProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class FaceToposolidProxy : ElementProxy
{
    protected FaceToposolidProxy() { }
    public FaceToposolidProxy(void* native) : base(native) { }
    public FaceToposolidProxy(void* native, bool owned) : base(native, owned) { }
}

// Stand-in for the CAD host's managed proxy layer: ImageViewProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class ImageViewProxy : ViewProxy
{
    protected ImageViewProxy() { }
    public ImageViewProxy(void* native) : base(native) { }
    public ImageViewProxy(void* native, bool owned) : base(native, owned) { }
}

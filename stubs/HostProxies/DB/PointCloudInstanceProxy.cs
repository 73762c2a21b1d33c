// Stand-in for the CAD host's managed proxy layer: PointCloudInstanceProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class PointCloudInstanceProxy : ElementProxy
{
    protected PointCloudInstanceProxy() { }
    public PointCloudInstanceProxy(void* native) : base(native) { }
    public PointCloudInstanceProxy(void* native, bool owned) : base(native, owned) { }
}

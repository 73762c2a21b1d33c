// Stand-in for the CAD host's managed proxy layer: PointCloudTypeProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class PointCloudTypeProxy : ElementTypeProxy
{
    protected PointCloudTypeProxy() { }
    public PointCloudTypeProxy(void* native) : base(native) { }
    public PointCloudTypeProxy(void* native, bool owned) : base(native, owned) { }
}

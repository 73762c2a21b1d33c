// Stand-in for the CAD host's managed proxy layer: SurfaceProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class SurfaceProxy : APIObjectProxy
{
    protected SurfaceProxy() { }
    public SurfaceProxy(void* native) : base(native) { }
    public SurfaceProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsSurface() => NativeObject;
}

// Stand-in for the CAD host's managed proxy layer: WallProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class WallProxy : HostObjectProxy
{
    protected WallProxy() { }
    public WallProxy(void* native) : base(native) { }
    public WallProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsVWall() => NativeObject;
}

// Stand-in for the CAD host's managed proxy layer: WallTypeProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class WallTypeProxy : ElementTypeProxy
{
    protected WallTypeProxy() { }
    public WallTypeProxy(void* native) : base(native) { }
    public WallTypeProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsWallType() => NativeObject;
}

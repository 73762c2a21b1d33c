// Stand-in for the CAD host's managed proxy layer: FloorTypeProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class FloorTypeProxy : ElementTypeProxy
{
    protected FloorTypeProxy() { }
    public FloorTypeProxy(void* native) : base(native) { }
    public FloorTypeProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsFloorAttributes() => NativeObject;
}

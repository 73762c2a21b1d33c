// Stand-in for the CAD host's managed proxy layer: WireTypeProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Electrical;

public unsafe class WireTypeProxy : ElementTypeProxy
{
    protected WireTypeProxy() { }
    public WireTypeProxy(void* native) : base(native) { }
    public WireTypeProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsRbsWireType() => NativeObject;
}

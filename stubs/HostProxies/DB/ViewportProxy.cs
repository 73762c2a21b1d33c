// Stand-in for the CAD host's managed proxy layer: ViewportProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class ViewportProxy : ElementProxy
{
    protected ViewportProxy() { }
    public ViewportProxy(void* native) : base(native) { }
    public ViewportProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsViewport() => NativeObject;
}

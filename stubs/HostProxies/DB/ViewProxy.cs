// Stand-in for the CAD host's managed proxy layer: ViewProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class ViewProxy : ElementProxy
{
    protected ViewProxy() { }
    public ViewProxy(void* native) : base(native) { }
    public ViewProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsDBView() => NativeObject;
}

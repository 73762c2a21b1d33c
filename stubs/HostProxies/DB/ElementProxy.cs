// Stand-in for the CAD host's managed proxy layer: ElementProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class ElementProxy : APIObjectProxy
{
    protected ElementProxy() { }
    public ElementProxy(void* native) : base(native) { }
    public ElementProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsElement() => NativeObject;
}

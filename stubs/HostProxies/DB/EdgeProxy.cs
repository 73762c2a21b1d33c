// Stand-in for the CAD host's managed proxy layer: EdgeProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class EdgeProxy : APIObjectProxy
{
    protected EdgeProxy() { }
    public EdgeProxy(void* native) : base(native) { }
    public EdgeProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsConstGEdge() => NativeObject;
}

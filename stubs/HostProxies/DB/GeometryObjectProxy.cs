// Stand-in for the CAD host's managed proxy layer: GeometryObjectProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class GeometryObjectProxy : APIObjectProxy
{
    protected GeometryObjectProxy() { }
    public GeometryObjectProxy(void* native) : base(native) { }
    public GeometryObjectProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsConstGNode() => NativeObject;

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsGNode() => NativeObject;
}

// Stand-in for the CAD host's managed proxy layer: HostObjectProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class HostObjectProxy : ElementProxy
{
    protected HostObjectProxy() { }
    public HostObjectProxy(void* native) : base(native) { }
    public HostObjectProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsHostObj() => NativeObject;
}

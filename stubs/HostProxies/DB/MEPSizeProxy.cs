// Stand-in for the CAD host's managed proxy layer: MEPSizeProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class MEPSizeProxy : APIObjectProxy
{
    protected MEPSizeProxy() { }
    public MEPSizeProxy(void* native) : base(native) { }
    public MEPSizeProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsMEPSize() => NativeObject;
}

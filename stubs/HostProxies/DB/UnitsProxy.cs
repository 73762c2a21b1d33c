// Stand-in for the CAD host's managed proxy layer: UnitsProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class UnitsProxy : APIObjectProxy
{
    protected UnitsProxy() { }
    public UnitsProxy(void* native) : base(native) { }
    public UnitsProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsAUnits() => NativeObject;
}

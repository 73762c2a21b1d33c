// Stand-in for the CAD host's managed proxy layer: RebarHookTypeProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Structure;

public unsafe class RebarHookTypeProxy : ElementTypeProxy
{
    protected RebarHookTypeProxy() { }
    public RebarHookTypeProxy(void* native) : base(native) { }
    public RebarHookTypeProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsRebarHookType() => NativeObject;
}

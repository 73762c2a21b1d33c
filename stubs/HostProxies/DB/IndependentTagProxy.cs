// Stand-in for the CAD host's managed proxy layer: IndependentTagProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class IndependentTagProxy : ElementProxy
{
    protected IndependentTagProxy() { }
    public IndependentTagProxy(void* native) : base(native) { }
    public IndependentTagProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsIndependentTag() => NativeObject;
}

// Stand-in for the CAD host's managed proxy layer: RebarBendDataProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Structure;

public unsafe class RebarBendDataProxy : APIObjectProxy
{
    protected RebarBendDataProxy() { }
    public RebarBendDataProxy(void* native) : base(native) { }
    public RebarBendDataProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsRebarBendData() => NativeObject;
}

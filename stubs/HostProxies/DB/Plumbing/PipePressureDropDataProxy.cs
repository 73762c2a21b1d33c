// Stand-in for the CAD host's managed proxy layer: PipePressureDropDataProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Plumbing;

public unsafe class PipePressureDropDataProxy : APIObjectProxy
{
    protected PipePressureDropDataProxy() { }
    public PipePressureDropDataProxy(void* native) : base(native) { }
    public PipePressureDropDataProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsPipePressureDropData() => NativeObject;
}

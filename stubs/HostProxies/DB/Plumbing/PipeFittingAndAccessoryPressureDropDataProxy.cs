// Stand-in for the CAD host's managed proxy layer: PipeFittingAndAccessoryPressureDropDataProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Plumbing;

public unsafe class PipeFittingAndAccessoryPressureDropDataProxy : APIObjectProxy
{
    protected PipeFittingAndAccessoryPressureDropDataProxy() { }
    public PipeFittingAndAccessoryPressureDropDataProxy(void* native) : base(native) { }
    public PipeFittingAndAccessoryPressureDropDataProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsPipeFittingAndAccessoryPressureDropData() => NativeObject;
}

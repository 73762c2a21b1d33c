// Stand-in for the CAD host's managed proxy layer: PanelScheduleDataProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Electrical;

public unsafe class PanelScheduleDataProxy : APIObjectProxy
{
    protected PanelScheduleDataProxy() { }
    public PanelScheduleDataProxy(void* native) : base(native) { }
    public PanelScheduleDataProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsPanelScheduleData() => NativeObject;
}

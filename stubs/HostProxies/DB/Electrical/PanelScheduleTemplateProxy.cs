// Stand-in for the CAD host's managed proxy layer: PanelScheduleTemplateProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Electrical;

public unsafe class PanelScheduleTemplateProxy : ElementProxy
{
    protected PanelScheduleTemplateProxy() { }
    public PanelScheduleTemplateProxy(void* native) : base(native) { }
    public PanelScheduleTemplateProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsPanelScheduleTemplate() => NativeObject;
}

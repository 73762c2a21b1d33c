// Stand-in for the CAD host's managed proxy layer: RenderingSettingsProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class RenderingSettingsProxy : APIObjectProxy
{
    protected RenderingSettingsProxy() { }
    public RenderingSettingsProxy(void* native) : base(native) { }
    public RenderingSettingsProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsGRenderSettings() => NativeObject;
}

// Stand-in for the CAD host's managed proxy layer: ContourSettingProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class ContourSettingProxy : APIObjectProxy
{
    protected ContourSettingProxy() { }
    public ContourSettingProxy(void* native) : base(native) { }
    public ContourSettingProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsContourSettingCellBase() => NativeObject;
}

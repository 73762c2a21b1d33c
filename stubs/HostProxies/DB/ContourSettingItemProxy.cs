// Stand-in for the CAD host's managed proxy layer: ContourSettingItemProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class ContourSettingItemProxy : APIObjectProxy
{
    protected ContourSettingItemProxy() { }
    public ContourSettingItemProxy(void* native) : base(native) { }
    public ContourSettingItemProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsContourSettingItem() => NativeObject;
}

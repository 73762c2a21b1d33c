// Stand-in for the CAD host's managed proxy layer: MEPHiddenLineSettingsProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Mechanical;

public unsafe class MEPHiddenLineSettingsProxy : APIObjectProxy
{
    protected MEPHiddenLineSettingsProxy() { }
    public MEPHiddenLineSettingsProxy(void* native) : base(native) { }
    public MEPHiddenLineSettingsProxy(void* native, bool owned) : base(native, owned) { }
}

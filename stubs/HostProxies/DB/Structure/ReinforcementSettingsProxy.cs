// Stand-in for the CAD host's managed proxy layer: ReinforcementSettingsProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Structure;

public unsafe class ReinforcementSettingsProxy : ElementProxy
{
    protected ReinforcementSettingsProxy() { }
    public ReinforcementSettingsProxy(void* native) : base(native) { }
    public ReinforcementSettingsProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsReinforcementSettings() => NativeObject;
}

// Stand-in for the CAD host's managed proxy layer: PathReinforcementProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Structure;

public unsafe class PathReinforcementProxy : ElementProxy
{
    protected PathReinforcementProxy() { }
    public PathReinforcementProxy(void* native) : base(native) { }
    public PathReinforcementProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsPathReinforcement() => NativeObject;
}

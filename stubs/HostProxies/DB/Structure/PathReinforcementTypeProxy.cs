// Stand-in for the CAD host's managed proxy layer: PathReinforcementTypeProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Structure;

public unsafe class PathReinforcementTypeProxy : ElementTypeProxy
{
    protected PathReinforcementTypeProxy() { }
    public PathReinforcementTypeProxy(void* native) : base(native) { }
    public PathReinforcementTypeProxy(void* native, bool owned) : base(native, owned) { }
}

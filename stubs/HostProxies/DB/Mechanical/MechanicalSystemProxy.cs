// Stand-in for the CAD host's managed proxy layer: MechanicalSystemProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Mechanical;

public unsafe class MechanicalSystemProxy : MEPSystemProxy
{
    protected MechanicalSystemProxy() { }
    public MechanicalSystemProxy(void* native) : base(native) { }
    public MechanicalSystemProxy(void* native, bool owned) : base(native, owned) { }
}

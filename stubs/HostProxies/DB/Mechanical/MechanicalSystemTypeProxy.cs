// Stand-in for the CAD host's managed proxy layer: MechanicalSystemTypeProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Mechanical;

public unsafe class MechanicalSystemTypeProxy : MEPSystemTypeProxy
{
    protected MechanicalSystemTypeProxy() { }
    public MechanicalSystemTypeProxy(void* native) : base(native) { }
    public MechanicalSystemTypeProxy(void* native, bool owned) : base(native, owned) { }
}

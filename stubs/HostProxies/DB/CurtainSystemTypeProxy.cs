// Stand-in for the CAD host's managed proxy layer: CurtainSystemTypeProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class CurtainSystemTypeProxy : ElementTypeProxy
{
    protected CurtainSystemTypeProxy() { }
    public CurtainSystemTypeProxy(void* native) : base(native) { }
    public CurtainSystemTypeProxy(void* native, bool owned) : base(native, owned) { }
}

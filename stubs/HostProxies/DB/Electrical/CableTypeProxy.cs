// Stand-in for the CAD host's managed proxy layer: CableTypeProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Electrical;

public unsafe class CableTypeProxy : ElementTypeProxy
{
    protected CableTypeProxy() { }
    public CableTypeProxy(void* native) : base(native) { }
    public CableTypeProxy(void* native, bool owned) : base(native, owned) { }
}

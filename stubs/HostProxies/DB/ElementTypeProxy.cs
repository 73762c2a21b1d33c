// Stand-in for the CAD host's managed proxy layer: ElementTypeProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class ElementTypeProxy : ElementProxy
{
    protected ElementTypeProxy() { }
    public ElementTypeProxy(void* native) : base(native) { }
    public ElementTypeProxy(void* native, bool owned) : base(native, owned) { }
}

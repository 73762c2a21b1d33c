// Stand-in for the CAD host's managed proxy layer: MEPSystemTypeProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class MEPSystemTypeProxy : ElementTypeProxy
{
    protected MEPSystemTypeProxy() { }
    public MEPSystemTypeProxy(void* native) : base(native) { }
    public MEPSystemTypeProxy(void* native, bool owned) : base(native, owned) { }
}

// Stand-in for the CAD host's managed proxy layer: HostObjAttributesProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class HostObjAttributesProxy : ElementTypeProxy
{
    protected HostObjAttributesProxy() { }
    public HostObjAttributesProxy(void* native) : base(native) { }
    public HostObjAttributesProxy(void* native, bool owned) : base(native, owned) { }
}

// Stand-in for the CAD host's managed proxy layer: ApplicationProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.ApplicationServices;

public unsafe class ApplicationProxy : Autodesk.Revit.Proxy.DB.APIObjectProxy
{
    protected ApplicationProxy() { }
    public ApplicationProxy(void* native) : base(native) { }
    public ApplicationProxy(void* native, bool owned) : base(native, owned) { }
}

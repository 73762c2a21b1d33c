// Stand-in for the CAD host's managed proxy layer: ModelPathProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class ModelPathProxy : APIObjectProxy
{
    protected ModelPathProxy() { }
    public ModelPathProxy(void* native) : base(native) { }
    public ModelPathProxy(void* native, bool owned) : base(native, owned) { }
}

// Stand-in for the CAD host's managed proxy layer: ExternalDataPropertyInfoProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.ExternalData;

public unsafe class ExternalDataPropertyInfoProxy : APIObjectProxy
{
    protected ExternalDataPropertyInfoProxy() { }
    public ExternalDataPropertyInfoProxy(void* native) : base(native) { }
    public ExternalDataPropertyInfoProxy(void* native, bool owned) : base(native, owned) { }
}

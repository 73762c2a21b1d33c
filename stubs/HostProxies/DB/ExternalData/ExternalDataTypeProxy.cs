// Stand-in for the CAD host's managed proxy layer: ExternalDataTypeProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.ExternalData;

public unsafe class ExternalDataTypeProxy : APIObjectProxy
{
    protected ExternalDataTypeProxy() { }
    public ExternalDataTypeProxy(void* native) : base(native) { }
    public ExternalDataTypeProxy(void* native, bool owned) : base(native, owned) { }
}

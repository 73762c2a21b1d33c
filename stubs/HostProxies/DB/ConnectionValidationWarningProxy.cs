// Stand-in for the CAD host's managed proxy layer: ConnectionValidationWarningProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class ConnectionValidationWarningProxy : APIObjectProxy
{
    protected ConnectionValidationWarningProxy() { }
    public ConnectionValidationWarningProxy(void* native) : base(native) { }
    public ConnectionValidationWarningProxy(void* native, bool owned) : base(native, owned) { }
}

// Stand-in for the CAD host's managed proxy layer: ConnectorProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class ConnectorProxy : APIObjectProxy
{
    protected ConnectorProxy() { }
    public ConnectorProxy(void* native) : base(native) { }
    public ConnectorProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsConnector() => NativeObject;
}

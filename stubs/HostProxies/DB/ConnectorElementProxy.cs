// Stand-in for the CAD host's managed proxy layer: ConnectorElementProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class ConnectorElementProxy : ElementProxy
{
    protected ConnectorElementProxy() { }
    public ConnectorElementProxy(void* native) : base(native) { }
    public ConnectorElementProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsConnectorElem() => NativeObject;
}

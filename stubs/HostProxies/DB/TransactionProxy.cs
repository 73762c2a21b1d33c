// Stand-in for the CAD host's managed proxy layer: TransactionProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class TransactionProxy : APIObjectProxy
{
    protected TransactionProxy() { }
    public TransactionProxy(void* native) : base(native) { }
    public TransactionProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsTransaction() => NativeObject;
}

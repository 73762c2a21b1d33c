// Stand-in for the CAD host's managed proxy layer: MEPAnalyticalModelDataProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Analysis;

public unsafe class MEPAnalyticalModelDataProxy : APIObjectProxy
{
    protected MEPAnalyticalModelDataProxy() { }
    public MEPAnalyticalModelDataProxy(void* native) : base(native) { }
    public MEPAnalyticalModelDataProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsMEPAnalyticalModelCell() => NativeObject;
}

// Stand-in for the CAD host's managed proxy layer: FaceProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class FaceProxy : APIObjectProxy
{
    protected FaceProxy() { }
    public FaceProxy(void* native) : base(native) { }
    public FaceProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsConstGFace() => NativeObject;

    /// <summary>The reference to this face, as the host handed it over.</summary>
    public ReferenceProxy Reference { get; set; }

    /// <summary>Whether the face may not be changed through the API.</summary>
    public bool IsReadOnly { get; private set; }

    public void SetReadOnlyInternal(bool readOnly) => IsReadOnly = readOnly;
}

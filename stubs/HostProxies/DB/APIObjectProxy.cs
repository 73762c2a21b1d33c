// Stand-in for the CAD host's managed proxy layer: APIObjectProxy, the root of the proxies over native objects.
using System;

namespace Autodesk.Revit.Proxy.DB;

/// <summary>
/// Holds the native object's address and whether this proxy owns it. The address is a plain
/// <c>void*</c> so that no native type of a part leaks into this shared assembly.
/// </summary>
public unsafe class APIObjectProxy : IDisposable
{
    private void* m_pNativeObject;
    private bool m_owned;
    private Action<IntPtr> m_release;

    protected APIObjectProxy()
    {
    }

    public APIObjectProxy(void* native) : this(native, false)
    {
    }

    public APIObjectProxy(void* native, bool owned)
    {
        m_pNativeObject = native;
        m_owned = owned;
    }

    /// <summary>
    /// An owning proxy that hands the native object to <paramref name="release"/> when it lets it go.
    /// </summary>
    public APIObjectProxy(void* native, bool owned, Action<IntPtr> release) : this(native, owned)
    {
        m_release = release;
    }

    /// <summary>A native handle given as a number (0 for a proxy that holds no native object).</summary>
    public APIObjectProxy(nint handle) : this((void*)handle, false)
    {
    }

    public APIObjectProxy(nint handle, bool owned) : this((void*)handle, owned)
    {
    }

    /// <summary>The native object, or null once the proxy is disposed.</summary>
    protected void* NativeObject => m_pNativeObject;

    public virtual bool IsValidObject => m_pNativeObject != null;

    /// <summary>
    /// Lets the native object go, releasing it first when this proxy owns it and was given a way
    /// to. A derived proxy that holds more native state releases that first and then calls this.
    /// </summary>
    public virtual void ReleaseUnmanagedResources()
    {
        void* native = m_pNativeObject;
        Action<IntPtr> release = m_release;
        bool owned = m_owned;
        m_pNativeObject = null;
        m_owned = false;
        m_release = null;
        if (owned && native != null)
            release?.Invoke((IntPtr)native);
    }

    protected virtual void Dispose(bool disposing)
    {
        ReleaseUnmanagedResources();
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}

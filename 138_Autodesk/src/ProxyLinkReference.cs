using System.Runtime.InteropServices;

/// <summary>
/// Native reference holding a link to a proxy.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct ProxyLinkReference
{
    /// <summary>
    /// Same eight-byte layout as ProxyLinkHandle. Both are released through the same native call.
    /// </summary>
    private long m_link;

    public static unsafe void ReleaseLinkRef(ProxyLinkReference* reference)
    {
        // Reinterprets the reference's address as a ProxyLink pointer, so this struct's layout
        // must not change.
        NativeInterop.ReleaseProxyLink((ProxyLink*)reference);
    }
}

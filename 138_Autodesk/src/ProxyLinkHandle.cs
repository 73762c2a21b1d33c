using System.Runtime.InteropServices;

/// <summary>
/// Native handle holding a link to a proxy.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct ProxyLinkHandle
{
    /// <summary>
    /// Eight bytes, matching the declared struct size. It is reinterpreted as a native ProxyLink
    /// pointer by ReleaseLink.
    /// </summary>
    private long m_link;

    public static unsafe void ReleaseLink(ProxyLinkHandle* handle)
    {
        // The handle's address is reused as a ProxyLink pointer, so the layout must stay exactly
        // eight sequential bytes.
        NativeInterop.ReleaseProxyLink((ProxyLink*)handle);
    }
}

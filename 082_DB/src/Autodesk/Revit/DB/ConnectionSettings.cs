using System;
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy.DB;

namespace Autodesk.Revit.DB;

/// <summary>
/// Represents ids of the cloud model with information required to connect to it.
/// </summary>
public class ConnectionSettings : IDisposable
{
    /// <summary>
    /// Owned native proxy; every public member reads it, so it must stay non-null from construction
    /// until disposal.
    /// </summary>
    internal ConnectionSettingsProxy m_proxy;

    internal ConnectionSettings(object proxy)
    {
        // A proxy of any other type becomes null here rather than throwing, and IsValidObject
        // would then throw on first use.
        m_proxy = proxy as ConnectionSettingsProxy;
    }

    /// <summary>
    /// Create a new connection settings to a cloud model.
    /// </summary>
    public ConnectionSettings(string urn, string url, string auth)
    {
        m_proxy = InternalNativeMethods.ConnectionSettings_new_string_string_string(urn, url, auth);
        // Keeps this wrapper reachable until the native constructor call has returned and the
        // proxy is stored.
        GC.KeepAlive(this);
    }

    /// <summary>
    /// Releases the unmanaged resources used by an APIObject and optionally releases the managed resources.
    /// </summary>
    /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
    protected virtual void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        // The proxy is only released on the disposing path; a call with false releases nothing.
        if (disposing)
        {
            ConnectionSettingsProxy proxy = m_proxy;
            proxy?.Dispose();
        }
        GC.KeepAlive(this);
    }

    /// <summary>
    /// Checks if this current Revit.DB.ConnectionSettings is valid
    ///
    /// </summary>
    public bool IsValidObject
    {
        [return: MarshalAs(UnmanagedType.U1)] get
        {
            // Throws NullReferenceException when the proxy is null, and the field is never cleared
            // after disposal.
            bool result = m_proxy.IsValidObject;
            GC.KeepAlive(this);
            return result;
        }
    }

    internal ConnectionSettingsProxy getProxy()
    {
        return m_proxy;
    }

    internal ConnectionSettingsProxy getProxyAsConnectionSettingsProxy()
    {
        return m_proxy;
    }
    /// <summary>
    /// Lets a corrupted-state exception from native release code reach a catch block instead of
    /// terminating the process outright.
    /// </summary>
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
        this.ReleaseUnmanagedResources(true);
      else
      {
        this.ReleaseUnmanagedResources(false);
      }
    }

    /// <summary>
    /// Releases the unmanaged resources used by an APIObject and optionally releases the managed resources.
    /// </summary>
    public void Dispose()
    {
      this.Dispose(true);
      // Suppressing finalization is harmless here since no finalizer is declared on this type.
      GC.SuppressFinalize(this);
      GC.KeepAlive(this);
    }
}

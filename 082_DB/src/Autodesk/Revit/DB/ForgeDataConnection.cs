using System;
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy.DB;

namespace Autodesk.Revit.DB;

public class ForgeDataConnection : IDisposable
{
    /// <summary>
    /// Owned native proxy; IsValidObject dereferences it directly, so a null value makes that
    /// property throw.
    /// </summary>
    internal ForgeDataConnectionProxy m_proxy;

    internal ForgeDataConnection(object proxy)
    {
        // A mismatched proxy type is silently turned into null by the as cast instead of failing
        // here.
        m_proxy = proxy as ForgeDataConnectionProxy;
    }

    public ForgeDataConnection()
    {
        m_proxy = InternalNativeMethods.ForgeDataConnection_new();
        // Holds this instance alive until the native allocation has completed and the proxy
        // reference is stored.
        GC.KeepAlive(this);
    }

    /// <summary>
    /// Releases the unmanaged resources used by an APIObject and optionally releases the managed resources.
    /// </summary>
    /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
    protected virtual void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        // Only the disposing path releases the proxy; calling with false leaves it untouched.
        if (disposing)
        {
            ForgeDataConnectionProxy proxy = m_proxy;
            proxy?.Dispose();
        }
        GC.KeepAlive(this);
    }

    /// <summary>
    /// Checks if this current Revit.DB.ForgeDataConnection is valid
    ///
    /// </summary>
    public bool IsValidObject
    {
        [return: MarshalAs(UnmanagedType.U1)] get
        {
            // Throws when the proxy is null; the field keeps its value after Dispose, so validity
            // is decided natively.
            bool result = m_proxy.IsValidObject;
            GC.KeepAlive(this);
            return result;
        }
    }

    internal ForgeDataConnectionProxy getProxy()
    {
        return m_proxy;
    }

    internal ForgeDataConnectionProxy getProxyAsForgeDataConnectionProxy()
    {
        return m_proxy;
    }
    /// <summary>
    /// Corrupted-state exceptions from native cleanup become catchable through this method.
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
      GC.SuppressFinalize(this);
      GC.KeepAlive(this);
    }
}

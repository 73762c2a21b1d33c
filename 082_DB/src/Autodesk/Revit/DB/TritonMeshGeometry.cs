using System;
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy.DB;

namespace Autodesk.Revit.DB;

public class TritonMeshGeometry : IDisposable
{
    /// <summary>
    /// Owned native proxy tied to one element; IsValidObject dereferences it without a null check.
    /// </summary>
    internal TritonMeshGeometryProxy m_proxy;

    internal TritonMeshGeometry(object proxy)
    {
        // Any object other than a TritonMeshGeometryProxy leaves the field null without an error
        // here.
        m_proxy = proxy as TritonMeshGeometryProxy;
    }

    public TritonMeshGeometry(ElementId elemId)
    {
        m_proxy = InternalNativeMethods.TritonMeshGeometry_new_ElementId(elemId);
        // Prevents collection of this wrapper before the native constructor taking elemId returns.
        GC.KeepAlive(this);
    }

    /// <summary>
    /// Releases the unmanaged resources used by an APIObject and optionally releases the managed resources.
    /// </summary>
    /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
    protected virtual void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        // The proxy is released only when disposing is true; false releases nothing.
        if (disposing)
        {
            TritonMeshGeometryProxy proxy = m_proxy;
            proxy?.Dispose();
        }
        GC.KeepAlive(this);
    }

    /// <summary>
    /// Checks if this current Revit.DB.TritonMeshGeometry is valid
    ///
    /// </summary>
    public bool IsValidObject
    {
        [return: MarshalAs(UnmanagedType.U1)] get
        {
            // A null proxy makes this throw; the reference is not cleared by Dispose.
            bool result = m_proxy.IsValidObject;
            GC.KeepAlive(this);
            return result;
        }
    }

    internal TritonMeshGeometryProxy getProxy()
    {
        return m_proxy;
    }

    internal TritonMeshGeometryProxy getProxyAsTritonMeshGeometryProxy()
    {
        return m_proxy;
    }
    /// <summary>
    /// Allows native faults raised during release to be caught instead of ending the process.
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

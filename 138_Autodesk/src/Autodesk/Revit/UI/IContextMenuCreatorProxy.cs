namespace Autodesk.Revit.UI
{
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.Proxy.UI;
using System.Linq;
using System;
/// <summary>
/// Represents the implementation of the IContextMenuCreator
/// interface for unmanaged code.  This class is used by function 
/// aiding in the transition from the unmanaged interface of this 
/// interface to the managed interface.  This class should never 
/// be instantiated directly by client code.
/// </summary>
internal partial class IContextMenuCreatorProxy : IContextMenuCreator, IDisposable
{
    public void BuildContextMenu(ContextMenu menu) => ((dynamic)getProxy()).BuildContextMenu(menu);


  #region Constructors
  internal IContextMenuCreatorProxy(object pNativeWrapper)
  {
    // A wrapper of any other type leaves m_proxy null. The dispose path checks for that.
    m_proxy = pNativeWrapper as IContextMenuCreatorNativeWrapper;
  }
  #endregion

  #region Class Members
  #region Methods
  #region ReleaseUnmanagedResources
  private void ReleaseUnmanagedResources()
  {
    ReleaseUnmanagedResources(true);
    GC.SuppressFinalize(this);
  }
  #endregion

  #region FinalizeUnmanagedResources
  private void FinalizeUnmanagedResources()
  {
    // The finalizer path releases nothing, because the native wrapper is a managed object that may
    // already be finalized.
    ReleaseUnmanagedResources(false);
  }
  #endregion
  #endregion
  #endregion

  #region Properties Implementation
  #region getProxy
  internal IContextMenuCreatorNativeWrapper getProxy()
  {
      return m_proxy;
  }
  #endregion

  #region getProxyAsIContextMenuCreatorBase
  internal IContextMenuCreatorNativeWrapper getProxyAsIContextMenuCreatorBase()
  {
      return getProxy();
  }
  #endregion

  #region Dispose
  protected virtual void Dispose(bool disposing)
  {
    if (disposing)
    {
      this.ReleaseUnmanagedResources();
    }
    else
    {
      this.FinalizeUnmanagedResources();
    }

  }

  #endregion

  #region ReleaseUnmanagedResources
  protected virtual void ReleaseUnmanagedResources(bool disposing) 
  {
    if (disposing)
    {
      // Copied to a local so the null check and Dispose see the same reference.
      IContextMenuCreatorNativeWrapper proxy = m_proxy;
      if (null != proxy)
      {
        proxy.Dispose();
      }
    }
    System.GC.KeepAlive(this);
  }

  #endregion

  #region Dispose
  public void Dispose()
  {
    Dispose(true);
    // Dispose(true) has already suppressed finalization. This second call has no further effect.
    System.GC.SuppressFinalize(this);
    System.GC.KeepAlive(this);
  }
  #endregion

  #endregion

  #region Attributes
  private IContextMenuCreatorNativeWrapper m_proxy;
  #endregion
}
}

/*
 * Hosts a native Revit view preview inside a WPF control. PreviewControl checks its arguments and
 * that no other preview control is active in a modal ancestor, then makes a PreviewHwndHost its
 * content. The native window and the preview dialog view behind it are torn down through
 * PreviewHwndHost.destroyHwndWindow. That method is reached when WPF destroys the hosted window,
 * when the control is unloaded, and when Dispose is called. The Unloaded handler unsubscribes
 * itself after running, and Dispose simply invokes that handler.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

namespace Autodesk.Revit.UI
{
  internal partial class PreviewHwndHost : HwndHost
  {
    private unsafe ADocument* m_pADocument;
    private Autodesk.Revit.DB.ElementId m_viewId;
    private IntPtr m_hwndHost;
    private ScrollbarVisibility m_scrollbarVisibility;

    protected override void DestroyWindowCore(HandleRef hwnd)
    {
      destroyHwndWindow();
    }

    /// <summary>
    /// Deletes the module's preview dialog view only when one exists and the module still
    /// recognises it as the preview control's view. The view is first reset in the module, then
    /// deleted, and only after that is the host window handle destroyed.
    /// </summary>
    internal unsafe void destroyHwndWindow()
    {
      // Reset MFCDlgView so we don't try to re-use it. Unfortunately, this means it is responsible
      // to destroy itself at this point.
      MFCDlgView* pMFCDlgView = Module1.getPreviewControlMFCDlgView();
      if (pMFCDlgView != null && Module1.isPreviewControlMFCDlgView(pMFCDlgView))
      {
        Module1.resetPreviewControlMFCDlgView(pMFCDlgView);
        Module1.desktopMFCDlgViewDelete(pMFCDlgView);
        Module1.delete(pMFCDlgView, 2ul);
      }

      // Destroy the window handle.
      Module1.DestroyWindow(m_hwndHost.ToInt64());
    }

    internal IntPtr getHwndHost()
    {
      return m_hwndHost;
    }

    internal ScrollbarVisibility ScrollbarVisibility
    {
      get
      {
        return m_scrollbarVisibility;
      }
      set
      {
        m_scrollbarVisibility = value;
      }
    }
  }

  public class PreviewControl : UserControl, IDisposable
  {
    private Autodesk.Revit.DB.ElementId m_viewId;

    public PreviewControl(Autodesk.Revit.DB.Document document, Autodesk.Revit.DB.ElementId viewId)
    {
      if (document == null)
        throw new Autodesk.Revit.Exceptions.ArgumentNullException(new Autodesk.Revit.Exceptions.FunctionId("F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Source\\APIPreviewControl.cpp", 153, "Autodesk::Revit::UI::PreviewControl::PreviewControl"), "dbDocument");
      if (viewId == null)
        throw new Autodesk.Revit.Exceptions.ArgumentNullException(new Autodesk.Revit.Exceptions.FunctionId("F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Source\\APIPreviewControl.cpp", 156, "Autodesk::Revit::UI::PreviewControl::PreviewControl"), "viewId");

      // This check runs before any host is built, so a rejected second control leaves no native
      // window behind.
      if (Module1.hasDesktopMFCViewPreviewControlInModalAncestor())
        throw new Autodesk.Revit.Exceptions.InvalidOperationException(new Autodesk.Revit.Exceptions.FunctionId("F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Source\\APIPreviewControl.cpp", 160, "Autodesk::Revit::UI::PreviewControl::PreviewControl"), "Revit does not support more than one preview control, and there is already one active.");

      m_viewId = viewId;

      PreviewHwndHost pPreviewHwndHost = new PreviewHwndHost(document, viewId);
      this.Content = pPreviewHwndHost;

      // We need to destroy the window before the MFC app attempts to shut down.
      // Do this in the control's UnLoaded event when the user closes the docking frame.
      Unloaded += new RoutedEventHandler(viewControl_UnLoaded);
    }

    public Autodesk.Revit.DB.ElementId ViewId
    {
      get
      {
        return m_viewId;
      }
    }

    public ScrollbarVisibility ScrollbarVisibility
    {
      get
      {
        // The host is found only through Content; if Content has been replaced by anything else,
        // the getter throws rather than returning a default.
        PreviewHwndHost pPreviewHwndHost = Content as PreviewHwndHost;
        if (pPreviewHwndHost == null)
          throw new Autodesk.Revit.Exceptions.InternalException(new Autodesk.Revit.Exceptions.FunctionId("F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Source\\APIPreviewControl.cpp", 193, "Autodesk::Revit::UI::PreviewControl::ScrollbarVisibility::get"), "Invalid content.");
        return pPreviewHwndHost.ScrollbarVisibility;
      }
    }

    private void viewControl_UnLoaded(object sender, RoutedEventArgs e)
    {
      PreviewHwndHost pPreviewHwndHost = Content as PreviewHwndHost;
      if (pPreviewHwndHost != null)
        pPreviewHwndHost.destroyHwndWindow();
      // Removing the handler means a later unload does not run the teardown again through this
      // subscription.
      Unloaded -= new RoutedEventHandler(viewControl_UnLoaded);
    }

    /// <summary>
    /// Releases the resources when called with disposing set to true.
    /// </summary>
    /// <param name = "disposing">Indicates whether this method is called by user explicitly or by Finalize method.</param>
    protected virtual void Dispose(bool disposing)
    {
      // With disposing false nothing is released.
      if (disposing)
        releaseResources();
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    private void releaseResources()
    {
      // Dispose reuses the unload path and passes a null event argument, which the handler never
      // reads.
      viewControl_UnLoaded(this, null);
    }
  }
}

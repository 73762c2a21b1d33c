using System;
using System.Runtime.InteropServices;

namespace Autodesk.Revit.UI
{
  internal partial class PreviewHwndHost
  {
    internal PreviewHwndHost(Autodesk.Revit.DB.Document document, Autodesk.Revit.DB.ElementId viewId)
    {
      m_viewId = viewId;
    }

    /// <summary>
    /// WPF calls this to get the child window the preview is drawn in.
    /// </summary>
    protected override HandleRef BuildWindowCore(HandleRef hwndParent)
    {
      m_hwndHost = Module1.CreatePreviewWindow(hwndParent.Handle);
      return new HandleRef(this, m_hwndHost);
    }
  }
}

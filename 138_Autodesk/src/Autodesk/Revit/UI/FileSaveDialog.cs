using Autodesk.Revit.Proxy.ProxyHelper;
using Autodesk.Revit.Proxy.UI;
using System;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// A dialog used to save files.
    /// </summary>
    public class FileSaveDialog : FileDialog
    {
        /// <summary>
        /// A proxy of another type reaches the base as null.
        /// </summary>
        internal FileSaveDialog(Object proxy) : base(proxy as Autodesk.Revit.Proxy.UI.FileSaveDialogProxy) { }

    /// <summary>
    /// Creates a native save dialog proxy; the filter is forwarded unchanged.
    /// </summary>
    public FileSaveDialog(string filter) : base(Module1.CreateFileSaveDialogProxy(filter)) { }

        /// <summary>
        /// FileSaveDialog.getProxyAsFileSaveDialogProxy()
        /// Returns the underlying proxy object for this object.
        /// </summary>
        internal Autodesk.Revit.Proxy.UI.FileSaveDialogProxy getProxyAsFileSaveDialogProxy()
        {
            // Returns null when the base proxy is not a FileSaveDialogProxy.
            return getProxy() as Autodesk.Revit.Proxy.UI.FileSaveDialogProxy;
        }
    }
}

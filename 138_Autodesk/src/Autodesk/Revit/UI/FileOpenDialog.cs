using Autodesk.Revit.Proxy.ProxyHelper;
using Autodesk.Revit.Proxy.UI;
using System;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// A dialog used to open files.
    /// </summary>
    public class FileOpenDialog : FileDialog
    {
        /// <summary>
        /// A proxy of another type reaches the base as null.
        /// </summary>
        internal FileOpenDialog(Object proxy) : base(proxy as Autodesk.Revit.Proxy.UI.FileOpenDialogProxy) { }

        /// <summary>
        /// Creates a native dialog proxy from a filter string and a starting folder.
        /// </summary>
        internal FileOpenDialog(string filter, string initialFolder) : base(Module1.CreateFileOpenDialogProxy(filter, initialFolder)) { }

    /// <summary>
    /// The filter string is passed to the native proxy unchecked.
    /// </summary>
    public FileOpenDialog(string filter) : base(Module1.CreateFileOpenDialogProxy(filter)) { }

        /// <summary>
        /// FileOpenDialog.getProxyAsFileOpenDialogProxy()
        /// Returns the underlying proxy object for this object.
        /// </summary>
        internal Autodesk.Revit.Proxy.UI.FileOpenDialogProxy getProxyAsFileOpenDialogProxy()
        {
            // Returns null when the base proxy is not a FileOpenDialogProxy.
            return getProxy() as Autodesk.Revit.Proxy.UI.FileOpenDialogProxy;
        }
    }
}

using System;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
    public class FileDialog : IDisposable
    {
        internal FileDialogProxy m_proxy;

        internal FileDialog(object proxy)
        {
            m_proxy = proxy as FileDialogProxy;
        }

        internal FileDialogProxy getProxy() => m_proxy;

        public string Title { get; set; }

        /// <summary>The file name the dialog opens with.</summary>
        public string InitialFileName { get; set; }

        /// <summary>Shows the dialog; no one is at the screen here, so the user cancels it.</summary>
        public ItemSelectionDialogResult Show() => ItemSelectionDialogResult.Canceled;

        /// <summary>The chosen file; null while nothing is chosen.</summary>
        public Autodesk.Revit.DB.ModelPath GetSelectedModelPath() => null;

        public void Dispose()
        {
            m_proxy?.Dispose();
        }
    }
}

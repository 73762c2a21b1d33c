/*
 * Wraps an optional ColorSelectionDialogProxy and keeps two colors that callers assign and read;
 * Show leaves both colors as they are.
 */
using System;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
    public class ColorSelectionDialog : IDisposable
    {
        internal ColorSelectionDialogProxy m_proxy;

        internal ColorSelectionDialog(object proxy)
        {
            m_proxy = proxy as ColorSelectionDialogProxy;
        }

        internal ColorSelectionDialogProxy getProxy() => m_proxy;

        /// <summary>
        /// Leaves m_proxy null, so getProxy returns null and Dispose does nothing.
        /// </summary>
        public ColorSelectionDialog()
        {
        }

        public Autodesk.Revit.DB.Color OriginalColor { get; set; }

        public Autodesk.Revit.DB.Color SelectedColor { get; set; }

        // The host stand-in shows no dialog: nothing is picked.
        public ItemSelectionDialogResult Show() => ItemSelectionDialogResult.Canceled;

        public void Dispose()
        {
            m_proxy?.Dispose();
        }
    }
}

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

        public void Dispose()
        {
            m_proxy?.Dispose();
        }
    }
}

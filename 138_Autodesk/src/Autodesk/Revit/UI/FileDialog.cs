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

        public void Dispose()
        {
            m_proxy?.Dispose();
        }
    }
}

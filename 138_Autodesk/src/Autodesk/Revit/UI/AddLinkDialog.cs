/*
 * Wraps an AddLinkDialogProxy and disposes it with itself.
 */
using System;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
    public class AddLinkDialog : IDisposable
    {
        internal AddLinkDialogProxy m_proxy;

        internal AddLinkDialog(object proxy)
        {
            // Another type or null leaves m_proxy null; getProxy then returns null.
            m_proxy = proxy as AddLinkDialogProxy;
        }

        internal AddLinkDialogProxy getProxy() => m_proxy;

        public void Dispose()
        {
            m_proxy?.Dispose();
        }
    }
}

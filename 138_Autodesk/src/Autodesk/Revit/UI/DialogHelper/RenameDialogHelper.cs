using System;
using Autodesk.Revit.Proxy.UI.DialogHelper;

namespace Autodesk.Revit.UI.DialogHelper
{
    public class RenameDialogHelper : IDisposable
    {
        internal RenameDialogHelperProxy m_proxy;

        internal RenameDialogHelper(object proxy)
        {
            m_proxy = proxy as RenameDialogHelperProxy;
        }

        internal RenameDialogHelperProxy getProxy() => m_proxy;

        public void Dispose()
        {
            m_proxy?.Dispose();
        }
    }
}

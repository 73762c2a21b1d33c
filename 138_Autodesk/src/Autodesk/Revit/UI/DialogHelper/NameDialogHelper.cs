using System;
using Autodesk.Revit.Proxy.UI.DialogHelper;

namespace Autodesk.Revit.UI.DialogHelper
{
    public class NameDialogHelper : IDisposable
    {
        internal NameDialogHelperProxy m_proxy;

        internal NameDialogHelper(object proxy)
        {
            m_proxy = proxy as NameDialogHelperProxy;
        }

        internal NameDialogHelperProxy getProxy() => m_proxy;

        public void Dispose()
        {
            m_proxy?.Dispose();
        }
    }
}

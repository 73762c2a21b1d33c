using System;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
    public class ElemAttribDialogUtil : IDisposable
    {
        internal ElemAttribDialogUtilProxy m_proxy;

        internal ElemAttribDialogUtil(object proxy)
        {
            m_proxy = proxy as ElemAttribDialogUtilProxy;
        }

        internal ElemAttribDialogUtilProxy getProxy() => m_proxy;

        public void Dispose()
        {
            m_proxy?.Dispose();
        }
    }
}

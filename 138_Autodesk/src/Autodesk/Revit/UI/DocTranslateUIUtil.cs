/*
 * Keeps a DocTranslateUIUtilProxy cast from the given object, returns it from getProxy and
 * disposes it; a mismatched object type stores null.
 */
using System;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
    public class DocTranslateUIUtil : IDisposable
    {
        internal DocTranslateUIUtilProxy m_proxy;

        internal DocTranslateUIUtil(object proxy)
        {
            m_proxy = proxy as DocTranslateUIUtilProxy;
        }

        internal DocTranslateUIUtilProxy getProxy() => m_proxy;

        public void Dispose()
        {
            m_proxy?.Dispose();
        }
    }
}

/*
 * Wraps the revisions-on-sheet data proxy; an argument of another type leaves m_proxy null, and
 * Dispose then does nothing.
 */
using System;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
    public class RevisionsOnSheetUIServiceData : IDisposable
    {
        internal RevisionsOnSheetUIServiceDataProxy m_proxy;

        internal RevisionsOnSheetUIServiceData(object proxy)
        {
            m_proxy = proxy as RevisionsOnSheetUIServiceDataProxy;
        }

        internal RevisionsOnSheetUIServiceDataProxy getProxy() => m_proxy;

        public void Dispose()
        {
            m_proxy?.Dispose();
        }
    }
}

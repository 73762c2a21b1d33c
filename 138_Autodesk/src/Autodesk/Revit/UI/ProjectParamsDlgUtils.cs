using System;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
    public class ProjectParamsDlgUtils : IDisposable
    {
        internal ProjectParamsDlgUtilsProxy m_proxy;

        internal ProjectParamsDlgUtils(object proxy)
        {
            m_proxy = proxy as ProjectParamsDlgUtilsProxy;
        }

        internal ProjectParamsDlgUtilsProxy getProxy() => m_proxy;

        /// <summary>Opens the host's project parameters dialog; true when it changed the document. No dialog shows here.</summary>
        public static bool DisplayProjectParametersDialog(Autodesk.Revit.DB.Document document) => false;

        public void Dispose()
        {
            m_proxy?.Dispose();
        }
    }
}

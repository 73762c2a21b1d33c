using System;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
    public class UIThemeManager : IDisposable
    {
        internal UIThemeManagerProxy m_proxy;

        internal UIThemeManager(object proxy)
        {
            m_proxy = proxy as UIThemeManagerProxy;
        }

        internal UIThemeManagerProxy getProxy() => m_proxy;

        /// <summary>The theme of the host's user interface.</summary>
        public static UITheme CurrentTheme { get; set; } = UITheme.Light;

        public void Dispose()
        {
            m_proxy?.Dispose();
        }
    }
}

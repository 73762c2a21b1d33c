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

        /// <summary>The background colour of the host's frames in the current theme.</summary>
        public static Autodesk.Revit.DB.Color GetCurrentFrameBackgroundColor() =>
            CurrentTheme == UITheme.Dark ? new Autodesk.Revit.DB.Color(59, 68, 83) : new Autodesk.Revit.DB.Color(245, 245, 245);

        public void Dispose()
        {
            m_proxy?.Dispose();
        }
    }
}

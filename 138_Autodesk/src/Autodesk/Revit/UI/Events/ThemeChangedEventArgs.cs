using Autodesk.Revit.DB.Events;
using Autodesk.Revit.Proxy.UI.Events;

namespace Autodesk.Revit.UI.Events
{
    public class ThemeChangedEventArgs : RevitAPISingleEventArgs
    {
        internal ThemeChangedEventArgsProxy m_proxy;

        internal ThemeChangedEventArgs(object proxy)
        {
            m_proxy = proxy as ThemeChangedEventArgsProxy;
        }

        /// <summary>What changed: the UI theme, or the choice of canvas background.</summary>
        public ThemeType ThemeChangedType { get; internal set; }
    }
}

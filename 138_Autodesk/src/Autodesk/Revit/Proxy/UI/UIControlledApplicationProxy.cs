using System;

namespace Autodesk.Revit.Proxy.UI
{
    /// <summary>The host side of UIControlledApplication: the session an application starts in.</summary>
    public class UIControlledApplicationProxy : IDisposable
    {
        public UIControlledApplicationProxy(UIApplicationProxy session) => Session = session;

        public UIApplicationProxy Session { get; }

        public void Dispose()
        {
        }
    }
}

using System;
using Autodesk.Revit.SSONET;

namespace Autodesk.LightboxUI.Framework.LifeCycle.ExternalModelContext
{
    /// <summary>
    /// Passes the sign-in service's notifications on to the web panes as events ("LoggedIn",
    /// "LoggedOut", "TokenRefreshed", "ServerChanged").
    /// </summary>
    internal class AdWebServicesObserver : IAdWebServicesObserver
    {
        private readonly Guid _id = Guid.NewGuid();
        private readonly EventDispatcher _dispatcher;

        public AdWebServicesObserver(EventDispatcher dispatcher)
        {
            _dispatcher = dispatcher;
        }

        public Guid GetId() => _id;

        public void LoggedIn() => _dispatcher?.DispatchEvent("LoggedIn", null);

        public void LoggedOut() => _dispatcher?.DispatchEvent("LoggedOut", null);

        public void TokenRefreshed() => _dispatcher?.DispatchEvent("TokenRefreshed", null);

        public void ServerChanged() => _dispatcher?.DispatchEvent("ServerChanged", null);
    }
}

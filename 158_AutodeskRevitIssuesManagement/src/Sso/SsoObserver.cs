/*
 * Observer registered with the SSO service on behalf of a RevitSso. Only the LoggedIn and
 * LoggedOut callbacks are forwarded, and AboutToLogout always answers true. The other
 * notifications are ignored, and GetId returns a fixed constant GUID.
 */
using System;
using Autodesk.Revit.SSONETUI.Wrappers;

namespace Autodesk.Revit.Issues.Management.Sso
{
    public class SsoObserver : IAdWebServicesObserver
    {
        private readonly RevitSso _sso;
        public SsoObserver(RevitSso sso)
        {
            _sso = sso ?? throw new ArgumentNullException(nameof(sso));
        }

        public bool AboutToLogout() => true;

        public void AccountCreated() { }

        public Guid GetId() => Constants.SsoObserverGuid;

        public void LoggedIn() => _sso.OnLoggedIn();

        public void LoggedOut() => _sso.OnLoggedOut();

        public void LoggingOut() { }

        public void ServerChanged() { }

        public void TokenRefreshed() { }
    }
}

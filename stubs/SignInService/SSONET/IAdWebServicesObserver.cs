// Stand-in for the sign-in library's observer contract (Autodesk.Revit.SSONET.IAdWebServicesObserver): told when the session signs in or out or its token changes.
using System;

namespace Autodesk.Revit.SSONET
{
    public interface IAdWebServicesObserver
    {
        Guid GetId();
        void LoggedIn();
        void LoggedOut();
        void AccountCreated() { }
        void TokenRefreshed();
        void ServerChanged();
        bool AboutToLogout() => true;
        void LoggingOut() { }
    }
}

/*
 * Keeps one process-wide sign-in observer that passes logout on to subscribers of UserLoggedOut.
 * It ignores every other notification.
 */
using System;
using Autodesk.Revit.SSONET;

internal class UserObserver : IAdWebServicesObserver
{
    private static UserObserver instance = new UserObserver();
    internal static UserObserver Instance { get { return UserObserver.instance; } }
    internal event EventHandler? UserLoggedOut;
    private Guid m_guid;

    private UserObserver()
    {
        // A single Guid is created with the one instance and returned unchanged by GetId.
        m_guid = Guid.NewGuid();
    }

    public void LoggedOut()
    {
        // The event is raised only when a handler is attached.
        if (UserLoggedOut != null)
            UserLoggedOut(this, new EventArgs());
    }

    public Guid GetId()
    {
        return m_guid;
    }

    public void LoggedIn() { }

    public void LoggingOut() { }

    public void ServerChanged() { }

    public void TokenRefreshed() { }

    public void AccountCreated() { }

    public bool AboutToLogout() { return true; }
}

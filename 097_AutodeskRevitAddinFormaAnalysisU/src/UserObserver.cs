/*
 * Provides one process-wide observer instance, created eagerly, whose only active callback is
 * LoggedOut, which raises UserLoggedOut for internal subscribers. Its Guid is made once in the
 * private constructor, so GetId always returns the same value.
 */
using System;
using Autodesk.FCC.Abstractions;

namespace Autodesk.Revit.Addin.FormaAnalysisUI;

class UserObserver : IAdWebServicesObserver
{
    private static UserObserver instance = new UserObserver();
    private Guid m_guid;

    internal static UserObserver Instance { get { return instance; } }

    private UserObserver() { m_guid = Guid.NewGuid(); }

    internal event EventHandler UserLoggedOut;
    public void LoggedOut()
    {
        if (UserLoggedOut != null)
        {
            // The sender is the singleton itself, and the event arguments carry no data.
            UserLoggedOut(this, new EventArgs());
        }
    }

    #region IAdWebServicesObserver Members

    public Guid GetId()
    {
        return m_guid;
    }

    public void LoggedIn()
    {
    }

    public void LoggingOut()
    {
    }

    public void ServerChanged()
    {
    }

    public void TokenRefreshed()
    {
    }

    public void AccountCreated()
    {
    }

    public bool AboutToLogout() => true;
    #endregion
}

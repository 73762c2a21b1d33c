/*
 * Callback contract for sign-in events, where GetId identifies the observer and AboutToLogout
 * returns a bool to the caller.
 */
namespace Autodesk.Revit.SSONETUI.Wrappers;

public interface IAdWebServicesObserver
{
    Guid GetId();
    public void LoggedIn();
    public void LoggedOut();
    public void AccountCreated();
    public void TokenRefreshed();
    public void ServerChanged();
    public bool AboutToLogout();
    public void LoggingOut();
}

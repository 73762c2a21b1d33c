/*
 * Makes a caller's IAdWebServicesObserver usable as the library's SSONET.IAdWebServicesObserver.
 * GetId and every event pass unchanged to the wrapped observer, and the result of AboutToLogout is
 * returned as is.
 */
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.SSONETUI.Wrappers.Impl;

[ExcludeFromCodeCoverage]
public class AdWebServicesObserverAdapter : SSONET.IAdWebServicesObserver
{
    private readonly IAdWebServicesObserver _input;
    public AdWebServicesObserverAdapter(IAdWebServicesObserver input)
    {
        // A null observer is rejected at construction, so every forwarded call can rely on _input
        // being set.
        _input = input ?? throw new ArgumentNullException(nameof(input));
    }

    public Guid GetId() => _input.GetId();
    public void LoggedIn() => _input.LoggedIn();
    public void LoggedOut() => _input.LoggedOut();
    public void AccountCreated() => _input.AccountCreated();
    public void TokenRefreshed() => _input.TokenRefreshed();
    public void ServerChanged() => _input.ServerChanged();
    public bool AboutToLogout() => _input.AboutToLogout();
    public void LoggingOut() => _input.LoggingOut();
}

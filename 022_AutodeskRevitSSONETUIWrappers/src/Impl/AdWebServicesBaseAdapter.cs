/*
 * Implements IAdWebServicesBase by forwarding each call to the process-wide AdWebServicesBase from
 * the SSONET library. Observers are wrapped in AdWebServicesObserverAdapter before registration,
 * so the library receives its own observer type.
 */
using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.SSONET;

namespace Autodesk.Revit.SSONETUI.Wrappers.Impl;

[ExcludeFromCodeCoverage]
public class AdWebServicesBaseAdapter : IAdWebServicesBase
{
    /// <summary>
    /// Calls GetInstance on every access instead of holding a cached reference.
    /// </summary>
    private static AdWebServicesBase Instance => AdWebServicesBase.GetInstance();

    public AdWebServicesBaseAdapter()
    {
    }

    public void AddObserver(IAdWebServicesObserver ssoObserver) => Instance.AddObserver(new AdWebServicesObserverAdapter(ssoObserver));
    public string GetOAuth2AccessToken() => Instance.GetOAuth2AccessToken();
    public string GetExchangeUrl() => Instance.GetExchangeUrl();
    public string GetUserId() => Instance.GetUserId();
    public void RefreshToken(bool waitToFinish) => Instance.RefreshOAuth2Token(waitToFinish);
    /// <summary>
    /// The library's Environment value is converted with ToString, so callers get its text form.
    /// </summary>
    public string GetEnvironment() => Instance.Environment.ToString();
    public string GetSignedUrl(string destinationUrl, bool isEncoded = false) => Instance.GetSignedURL(destinationUrl, isEncoded);
}

/*
 * Interface over the sign-in web service: observer registration, access token, exchange URL, user
 * id, environment, token refresh and URL signing.
 */
namespace Autodesk.Revit.SSONETUI.Wrappers;

public interface IAdWebServicesBase
{
    void AddObserver(IAdWebServicesObserver ssoObserver);
    string GetOAuth2AccessToken();
    string GetExchangeUrl();
    string GetUserId();
    void RefreshToken(bool waitToFinish);
    string GetEnvironment();
    string GetSignedUrl(string destinationUrl, bool isEncoded = false);
}

/*
 * Reports environment and sign-in state, exposes a token and starts sign-in.
 */
namespace Autodesk.Revit.Issues.Management.Browsing;

public interface IAuthorizationHostWebContract
{
	bool IsFedRampEnv { get; }

	bool IsLoggedIn { get; }

	string OAuthToken { get; }

	bool SignIn();
}

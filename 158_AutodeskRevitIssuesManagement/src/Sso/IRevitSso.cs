namespace Autodesk.Revit.Issues.Management.Sso;

/// <summary>
/// Manages single sign-on (SSO) authentication for the add-in.
/// </summary>
public interface IRevitSso
{
    /// <summary>
    /// Occurs after signing in is completed when raised by <see cref="SignIn"/>.
    /// </summary>
    event EventHandler LoggedIn;

    /// <summary>
    /// Gets a value indicating whether someone's logged in on the SSO connection.
    /// </summary>
    bool IsLoggedIn { get; }

    /// <summary>
    /// Executed before sign-out silently or otherwise occurs.
    /// </summary>
    event EventHandler LoggingOut;

    /// <summary>
    /// Signs the user into BIM 360 via Autodesk SSO in a web browsing window.
    /// </summary>
    /// <returns><see lang="true"/> if successful. <see lang="false"/> otherwise.</returns>
    bool SignIn();

    /// <summary>
    /// Gets the Autodesk SSO user ID of the signed-in user.
    /// </summary>
    /// <returns>The user ID.</returns>
    string GetUserId();

    /// <summary>
    /// Gets the Autodesk SSO token of the signed-in user.
    /// </summary>
    /// <returns>The access token.</returns>
    string GetToken();

    /// <summary>
    /// Renews the Autodesk SSO user token for the signed-in user.
    /// </summary>
    void RefreshToken();

    /// <summary>
    /// Adds a SSO token with to a full raw URI to allow browser access to SSO resources.
    /// </summary>
    /// <param name="rawUrl">The URL to add a token to.</param>
    /// <param name="isEncoded">True if the <paramref name="rawUrl"/> should be decoded.</param>
    /// <returns>A <see cref="string"/> with a SSO token appended so that it can be embedded in a browser.</returns>
    string SignUrlForBrowser(string rawUrl, bool isEncoded = false);
}

namespace Autodesk.Extensions.Http.ForgeOAuth;

using Autodesk.Extensions.Http.ForgeOAuth.Entities;

/// <summary>
/// Represents a client for interaction with Autodesk OAuth v2 API.
/// </summary>
public interface IForgeOAuthClient
{
    /// <summary>
    /// Request an authentication token from the Autodesk OAuth server.
    /// </summary>
    /// <param name="clientId">Client ID that is issued from the Autodesk Developer Portal.</param>
    /// <param name="clientSecret">Client secret that is issued from the Autodesk Developer Portal.</param>
    /// <param name="scope">Space-separated scopes that are defined with the request.</param>
    /// <param name="region">The region where the APS resources that are accessed using the access token reside in. Accepted values are US and EMEA (default: US)</param>
    /// <param name="grantType">Grant type that client app asks from the OAuth server.</param>
    /// <param name="ctx">A <see cref="CancellationToken"/> used to cancel the request.</param>
    Task<AuthenticateResponse> Authenticate(string clientId, string clientSecret, string scope, string region, string grantType = "client_credentials", CancellationToken ctx = default);

    /// <summary>
    /// Request an authentication token from the Autodesk OAuth server that is exchanged based on the access token.
    /// This method can be used to swap an access token from the 3-Legged Authentication workflow with an access token acessing 2-Legged token
    /// </summary>
    /// <param name="clientId">Client ID that is issued from the Autodesk Developer Portal.</param>
    /// <param name="clientSecret">Client secret that is issued from the Autodesk Developer Portal.</param>
    /// <param name="accessToken">A valid token acquired from 3-legged authorization </param>
    /// <param name="scope">Space-separated scopes that are defined with the request.</param>
    /// <param name="ctx">A <see cref="CancellationToken"/> used to cancel the request.</param>
    Task<AuthenticateResponse> Exchange(string clientId, string clientSecret, string accessToken, string scope, CancellationToken ctx = default);

    /// <summary>
    /// Request to refresh an authentication token from the Autodesk OAuth server.
    /// </summary>
    /// <param name="clientId">Client ID that is issued from the Autodesk Developer Portal.</param>
    /// <param name="clientSecret">Client secret that is issued from the Autodesk Developer Portal.</param>
    /// <param name="refreshToken">A valid refresh token acquired</param>
    /// <param name="scope">Space-separated scopes that are defined with the request.</param>
    /// <param name="ctx">A <see cref="CancellationToken"/> used to cancel the request.</param>
    Task<AuthenticateResponse> Refresh(string clientId, string clientSecret, string refreshToken, string scope, CancellationToken ctx = default);

    /// <summary>
    /// Request Autodesk OAuth V2 public keys
    /// </summary>
    /// <param name="ctx">A <see cref="CancellationToken"/> used to cancel the request.</param>
    Task<KeysResponse> Keys(CancellationToken ctx = default);

    /// <summary>
    /// Validate an Autodesk OAuth V2 authentication token offline
    /// </summary>
    /// <param name="keys">List of public keys</param>
    /// <param name="token">A valid authenticatioin token</param>
    ValidateTokenResponse ValidateTokenOffline(IEnumerable<Key> keys, string token);

    /// <summary>
    /// Get user profile (for the 3-legged access token)
    /// </summary>
    /// <param name="accessToken3Legged">A valid 3-legged access token</param>
    /// <param name="ctx">A <see cref="CancellationToken"/> used to cancel the request.</param>
    Task<UserProfileResponse> MyUserProfile(string accessToken3Legged, CancellationToken ctx = default);

    /// <summary>
    /// Get user profile (for the 2-legged access token)
    /// </summary>
    /// <param name="accessToken2Legged">A valid 2-legged access token</param>
    /// <param name="userId">User ID from the access token. This can be obtained with <see cref="ValidateTokenOffline(IEnumerable{Key}, string)"/> method.</param>
    /// <param name="ctx">A <see cref="CancellationToken"/> used to cancel the request.</param>
    Task<UserProfileResponse> UserProfile(string accessToken2Legged, string userId, CancellationToken ctx = default);
}

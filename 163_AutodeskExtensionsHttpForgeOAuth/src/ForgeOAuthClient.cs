/*
 * Wraps an injected HttpClient to call an OAuth server for tokens, public keys and user profiles,
 * and also validates JWTs locally. Authenticate, Refresh and Exchange each fill a TokenRequest
 * with a different grant and pass it to Token, which posts it as a form with Basic client
 * credentials. Every call uses a relative path, so the HttpClient needs a BaseAddress. Keys output
 * can feed ValidateTokenOffline, which checks signatures without any network call.
 */
namespace Autodesk.Extensions.Http.ForgeOAuth;

using System.IdentityModel.Tokens.Jwt;
using System.Net;
using System.Net.Http.Headers;
using System.Security.Claims;
using System.Text;
using Autodesk.Extensions.Http.ForgeOAuth.Entities;
using Autodesk.Extensions.Http.ForgeOAuth.Exceptions;
using Autodesk.Extensions.Http.ForgeOAuth.Internal;
using Microsoft.IdentityModel.Tokens;

public sealed class ForgeOAuthClient : IForgeOAuthClient
{
    private readonly HttpClient _httpClient;

    /// <summary>
    /// True by default and passed to ValidateLifetime. When it is false an expired token still
    /// validates, and ExpiresIn comes out negative.
    /// </summary>
    internal bool ValidateTokenLifetime { get; set; } = true;

    public ForgeOAuthClient(HttpClient httpClient)
    {
        _httpClient = httpClient;
    }

    /// <summary>
    /// Shared by all three grants. The region header is added only when region is non-empty, so
    /// Refresh and Exchange, which pass string.Empty, never send it.
    /// </summary>
    private async Task<AuthenticateResponse> Token(
        TokenRequest tokenRequest,
        string clientId,
        string clientSecret,
        string region,
        CancellationToken ctx)
    {
        // Round-trips the request through JSON to get a flat name/value map, and EmitDefaultValue
        // drops null fields. For example, Authenticate with scope "data:read" yields only the
        // grant_type=client_credentials and scope=data:read form fields.
        var payload = JsonSerializer.FromJson<Dictionary<string, string>>(JsonSerializer.ToJson(tokenRequest));
        // Basic credentials are the base64 of "id:secret" in UTF-8, so id "abc" and secret "xyz"
        // give YWJjOnh5eg==.
        var basicAuth = Convert.ToBase64String(Encoding.UTF8.GetBytes(clientId + ":" + clientSecret));
        var request = new HttpRequestMessage(HttpMethod.Post, "/authentication/v2/token")
        {
            Content = new FormUrlEncodedContent(payload),
            Headers =
            {
                Authorization = new AuthenticationHeaderValue("Basic", basicAuth)
            }
        };
        if (!string.IsNullOrEmpty(region))
        {
            request.Headers.Add("region", region);
        }

        var response = await _httpClient.SendAsync(request, ctx).ConfigureAwait(false);

        var errorResponse = new ErrorResponse();
        // Only 200 counts as success, so any other status, including other 2xx codes, takes the
        // error path.
        if (response.StatusCode == HttpStatusCode.OK)
        {
            try
            {
                return await JsonSerializer.FromJson<AuthenticateResponse>(response.Content);
            }
            catch (System.Runtime.Serialization.SerializationException)
            {
                errorResponse.Description = await response.Content.ReadAsStringAsync();
                errorResponse.Code = response.StatusCode.ToString();

                throw new ForgeOAuthClientException(response.StatusCode, errorResponse);
            }
        }

        // The error body is expected to have error and errorDescription keys before the status is
        // thrown as ForgeOAuthClientException.
        try
        {
            errorResponse = await JsonSerializer.FromJson<ErrorResponse>(response.Content).ConfigureAwait(false);
        }
        catch (System.Runtime.Serialization.SerializationException)
        {
            errorResponse.Description = await response.Content.ReadAsStringAsync();
            errorResponse.Code = response.StatusCode.ToString();
        }

        throw new ForgeOAuthClientException(response.StatusCode, errorResponse);
    }

    /// <summary>
    /// Defaults to the client_credentials grant. The caller's region and grantType pass straight
    /// through to Token.
    /// </summary>
    public Task<AuthenticateResponse> Authenticate(string clientId, string clientSecret, string scope, string region,
        string grantType = "client_credentials", CancellationToken ctx = default)
    {
        var tokenRequest = new TokenRequest
        {
            GrantType = grantType,
            Scope = scope
        };

        return Token(tokenRequest, clientId, clientSecret, region, ctx);
    }

    public Task<AuthenticateResponse> Refresh(string clientId, string clientSecret, string refreshToken, string scope,
        CancellationToken ctx = default)
    {
        var tokenRequest = new TokenRequest
        {
            GrantType = "refresh_token",
            RefreshToken = refreshToken,
            Scope = scope
        };

        return Token(tokenRequest, clientId, clientSecret, string.Empty, ctx);
    }
        
    /// <summary>
    /// The given access token becomes subject_token, typed as a personal access token. The reply is
    /// an ordinary AuthenticateResponse.
    /// </summary>
    public Task<AuthenticateResponse> Exchange(string clientId, string clientSecret, string accessToken, string scope,
        CancellationToken ctx = default)
    {
        var tokenRequest = new TokenRequest
        {
            GrantType = "urn:ietf:params:oauth:grant-type:token-exchange",
            SubjectToken = accessToken,
            SubjectTokenType = "urn:adsk:params:oauth:token-type:personal_access_token",
            Scope = scope
        };

        return Token(tokenRequest, clientId, clientSecret, string.Empty, ctx);
    }

    /// <summary>
    /// Only the signature is checked, plus the lifetime when ValidateTokenLifetime is true; issuer
    /// and audience checks are turned off. A bad signature or an unmatched kid makes ValidateToken
    /// throw instead of returning.
    /// </summary>
    public ValidateTokenResponse ValidateTokenOffline(IEnumerable<Key> keys, string token)
    {
        var tokenHandler = new JwtSecurityTokenHandler();

        // The resolver lazily rebuilds RSA keys from the supplied JWKs on each lookup and yields
        // only those whose KeyId equals the token's kid. If nothing matches, it yields an empty
        // set.
        var tokenValidationParameters = new TokenValidationParameters
        {
            IssuerSigningKeyResolver = (resolverToken, resolverSecurityToken, resolverKeyId,
                resolverValidationParameters) =>
                keys.Select(CreateRSSecurityKey).Where(x => x.KeyId == resolverKeyId)!,
            ValidateAudience = false,
            ValidateIssuer = false,
            ValidateLifetime = ValidateTokenLifetime
        };

        var claims = tokenHandler.ValidateToken(token, tokenValidationParameters, out var securityToken);

        // Remaining lifetime is exp minus the current UTC time, and the int cast later truncates
        // it, so 3599.8 s becomes 3599.
        var expireIn = securityToken.ValidTo - DateTime.UtcNow;

        // SingleOrDefault returns null for an absent claim but throws if the type appears twice,
        // so a duplicated userid or client_id claim aborts the call.
        string? GetClaim(string type) => claims.Claims.SingleOrDefault(x => x.Type == type)?.Value;

        var userId = GetClaim("userid");
        // client_id is mandatory, while userid may be null. The same userid fills both UserId and
        // OxygenId below.
        var clientId = GetClaim("client_id") ?? throw new InvalidOperationException("Client ID not found in token");
        
        
        // Scope joins every scope claim with spaces, so claims data:read and data:write give
        // "data:read data:write".
        return new ValidateTokenResponse
        {
            AccessToken = new AccessToken
            {
                UserId = userId,
                OxygenId = userId,
                ClientId = clientId
            },
            Scope = string.Join(" ", claims.Claims.Where(x => x.Type == "scope").Select(x => x.Value)),
            ClientId = clientId,
            ExpiresIn = (int)expireIn.TotalSeconds
        };
    }

    /// <summary>
    /// Builds an RSA public key from a JWK's base64url modulus and exponent. KeyId is copied so the
    /// resolver's kid match works, while kty and use are not consulted.
    /// </summary>
    internal static SecurityKey CreateRSSecurityKey(Key key)
    {
        var parameters = new System.Security.Cryptography.RSAParameters
        {
            Modulus = Base64UrlEncoder.DecodeBytes(key.Modulus),
            Exponent = Base64UrlEncoder.DecodeBytes(key.Exponent)
        };
            
        var securityKey = new RsaSecurityKey(parameters) { KeyId = key.KeyId };
            
        return securityKey;
    }

    /// <summary>
    /// CacheExpiration is taken from Cache-Control max-age and stays null when the header or
    /// max-age is absent.
    /// </summary>
    public async Task<KeysResponse> Keys(CancellationToken ctx = default)
    {
        var request = new HttpRequestMessage(HttpMethod.Get, "/authentication/v2/keys");

        var response = await _httpClient.SendAsync(request, ctx).ConfigureAwait(false);

        if (response.StatusCode == HttpStatusCode.OK)
        {
            var incomingResponse = await JsonSerializer.FromJson<KeysResponse>(response.Content).ConfigureAwait(false);
            incomingResponse.CacheExpiration = response.Headers.CacheControl?.MaxAge;
            return incomingResponse;
        }

        var statusCode = response.StatusCode;
        // A non-200 body that does not parse surfaces as SerializationException rather than
        // ForgeOAuthClientException.
        var errorResponse = await JsonSerializer.FromJson<ErrorResponse>(response.Content).ConfigureAwait(false);
        throw new ForgeOAuthClientException(statusCode, errorResponse);
    }

    /// <summary>
    /// Sends the token as Bearer and returns the parsed profile on 200. This method is shared by
    /// both profile lookups.
    /// </summary>
    private async Task<UserProfileResponse> GetUserProfile(string token, string endpointPath, CancellationToken ctx = default)
    {
        var request = new HttpRequestMessage(HttpMethod.Get, endpointPath);
        request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
        var response = await _httpClient.SendAsync(request, ctx).ConfigureAwait(false);
 
        if (response.StatusCode == HttpStatusCode.OK)
        {
            var incomingResponse = await JsonSerializer.FromJson<UserProfileResponse>(response.Content).ConfigureAwait(false);
            return incomingResponse;            
        }

        // A non-JSON error body gets code AUTH-006 and BadRequest whatever the real status is.
        // MediaType excludes parameters and the comparison ignores case, so "application/json;
        // charset=utf-8" still counts as JSON.
        if (!string.Equals("application/json", response.Content.Headers.ContentType?.MediaType, StringComparison.OrdinalIgnoreCase))
        {
            var errorResponse = new ErrorResponse { Code = "AUTH-006" };
            errorResponse.Description = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            throw new ForgeOAuthClientException(HttpStatusCode.BadRequest, errorResponse);
        }

        // JSON errors here use the developerMessage/errorCode shape and are converted to
        // ErrorResponse, keeping the real status.
        var statusCode = response.StatusCode;
        var legacyErrorResponse = await JsonSerializer.FromJson<LegacyErrorResponse>(response.Content).ConfigureAwait(false);
        throw new ForgeOAuthClientException(statusCode,legacyErrorResponse.ToErrorResponse());
    }

    public async Task<UserProfileResponse> MyUserProfile(string accessToken3Legged, CancellationToken ctx = default)
    {
        // The @me path takes the user from the token itself.
        var incomingResponse = await GetUserProfile(accessToken3Legged, "/userprofile/v1/users/@me", ctx);
        return incomingResponse;            
    }

    public async Task<UserProfileResponse> UserProfile(string accessToken2Legged, string userId, CancellationToken ctx = default)
    {
        // userId is appended to the path exactly as given.
        var incomingResponse = await GetUserProfile(accessToken2Legged, "/userprofile/v1/users/" + userId, ctx);
        return incomingResponse;            
    }
}

namespace Autodesk.Extensions.Http.ForgeOAuth.Entities;

using System.Runtime.Serialization;

/// <summary>
/// Result of validating a token: its holder, scopes and remaining lifetime in seconds.
/// </summary>
[DataContract]
public sealed class ValidateTokenResponse
{
    [DataMember(Name = "access_token")]
    public AccessToken AccessToken { get; set; } = null!;

    [DataMember(Name = "scope")]
    public string Scope { get; set; } = string.Empty;

    [DataMember(Name = "client_id")]
    public string ClientId { get; set; } = string.Empty;

    [DataMember(Name = "expires_in")]
    public int ExpiresIn { get; set; }
}

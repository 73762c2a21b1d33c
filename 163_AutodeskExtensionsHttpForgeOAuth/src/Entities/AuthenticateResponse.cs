/*
 * Data contract for a successful token reply. The access_token, expires_in and token_type keys are
 * marked IsRequired, so a reply missing any of them fails deserialization with
 * SerializationException; the refresh and issued-type keys are optional and stay null when absent.
 */
namespace Autodesk.Extensions.Http.ForgeOAuth.Entities;

using System.Runtime.Serialization;

[DataContract]
public sealed class AuthenticateResponse
{
    [DataMember(Name="access_token",IsRequired = true)]
    public string AccessToken { get; set; } = string.Empty;

    [DataMember(Name = "expires_in", IsRequired = true)]
    public int ExpiresIn { get; set; }

    [DataMember(Name = "token_type", IsRequired = true)]
    public string TokenType { get; set; } = string.Empty;

    [DataMember(Name = "issued_token_type")]
    public string? IssuedTokenType { get; set; }

    [DataMember(Name = "refresh_token")]
    public string? RefreshToken { get; set; }
}

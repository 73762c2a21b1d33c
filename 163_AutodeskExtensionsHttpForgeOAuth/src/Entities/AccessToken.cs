namespace Autodesk.Extensions.Http.ForgeOAuth.Entities;

using System.Runtime.Serialization;

/// <summary>
/// Who a validated token was issued to.
/// </summary>
[DataContract]
public sealed class AccessToken
{
    [DataMember(Name = "client_id")]
    public string ClientId { get; set; } = string.Empty;

    [DataMember(Name = "user_id")]
    public string? UserId { get; set; }

    [DataMember(Name = "oxygen_id")]
    public string? OxygenId { get; set; }
}

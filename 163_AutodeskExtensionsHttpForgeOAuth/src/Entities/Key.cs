/*
 * Data contract for one public key from the key set. Modulus and Exponent hold base64url text that
 * CreateRSSecurityKey decodes, and KeyId is matched against a token header's kid during offline
 * validation.
 */
namespace Autodesk.Extensions.Http.ForgeOAuth.Entities;

using System.Runtime.Serialization;

[DataContract]
public sealed class Key
{
    [DataMember(Name = "kty")]
    public string AlgorithmFamily { get; set; } = string.Empty;

    [DataMember(Name = "kid")]
    public string KeyId { get; set; } = string.Empty;

    [DataMember(Name = "use")]
    public string Use { get; set; } = string.Empty;

    [DataMember(Name = "n")]
    public string Modulus { get; set; } = string.Empty;

    [DataMember(Name = "e")]
    public string Exponent { get; set; } = string.Empty;
}

/*
 * Form fields for the token endpoint, turned into a name/value map by Token. Each grant sets a
 * different subset of the fields.
 */
namespace Autodesk.Extensions.Http.ForgeOAuth.Internal;

using System.Runtime.Serialization;

[DataContract]
internal sealed class TokenRequest
{
    /// <summary>
    /// EmitDefaultValue = false leaves null properties out of the JSON, so unset fields never
    /// become form fields.
    /// </summary>
    [DataMember(Name="grant_type",EmitDefaultValue = false)]
    public string? GrantType { get; set; }

    [DataMember(Name="subject_token",EmitDefaultValue = false)]
    public string? SubjectToken { get; set; }

    [DataMember(Name="subject_token_type",EmitDefaultValue = false)]
    public string? SubjectTokenType { get; set; }

    [DataMember(Name = "scope", EmitDefaultValue = false)]
    public string? Scope { get; set; }

    [DataMember(Name="refresh_token",EmitDefaultValue = false)]
    public string? RefreshToken { get; set; }
}

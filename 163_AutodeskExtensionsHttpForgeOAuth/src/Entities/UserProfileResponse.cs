/*
 * Data contract for a user profile. It maps the serialized camelCase member names onto properties,
 * and members that are absent stay null.
 */
using System.Runtime.Serialization;

namespace Autodesk.Extensions.Http.ForgeOAuth.Entities;

[DataContract]
public sealed class UserProfileResponse
{
    [DataMember(Name = "userId")]
    public string? UserId { get; set; }

    [DataMember(Name = "userName")]
    public string? UserName { get; set; }

    [DataMember(Name = "emailId")]
    public string? EmailId { get; set; }

    [DataMember(Name = "firstName")]
    public string? FirstName { get; set; }

    [DataMember(Name = "lastName")]
    public string? LastName { get; set; }

    /// <summary>
    /// This is the only member that is not nullable, so when the value is missing it stays false.
    /// </summary>
    [DataMember(Name = "emailVerified")]
    public bool EmailVerified { get; set; }

    [DataMember(Name = "countryCode")]
    public string? CountryCode { get; set; }

    [DataMember(Name = "language")]
    public string? Language { get; set; }

    [DataMember(Name = "profileImages")]
    public UserProfileImages? ProfileImages { get; set; }
}

/*
 * Alternative error shape read by GetUserProfile. ToErrorResponse maps errorCode to Code and
 * developerMessage to Description, so both error shapes reach callers as the same ErrorResponse
 * type.
 */
using System.Runtime.Serialization;

namespace Autodesk.Extensions.Http.ForgeOAuth.Entities;

[DataContract]
internal sealed class LegacyErrorResponse
{
    [DataMember(Name = "developerMessage")]
    public string? DeveloperMessage { get; set; }

    [DataMember(Name = "errorCode")]
    public string? ErrorCode { get; set; }

    public ErrorResponse ToErrorResponse()
    {
        return new ErrorResponse
        {
            Code = ErrorCode,
            Description = DeveloperMessage
        };
    }
}

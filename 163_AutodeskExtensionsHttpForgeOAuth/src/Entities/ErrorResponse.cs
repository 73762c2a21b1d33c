/*
 * Data contract for the error body. ToString fills a missing part with a placeholder, so Code null
 * and Description "bad" give "<no code>: bad"; ForgeOAuthClientException uses that text as its
 * message.
 */
namespace Autodesk.Extensions.Http.ForgeOAuth.Entities;

using System.Runtime.Serialization;

[DataContract]
public sealed class ErrorResponse
{
    [DataMember(Name = "error", IsRequired = false)]
    public string? Code { get; set; }

    [DataMember(Name = "errorDescription", IsRequired = false)]
    public string? Description { get; set; }

    public override string ToString()
    {
        return $"{Code ?? "<no code>"}: {Description ?? "<no description>"}";
    }
}

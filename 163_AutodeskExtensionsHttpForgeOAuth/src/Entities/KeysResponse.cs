/*
 * Key set reply, where CacheExpiration is not serialized and is filled by Keys from Cache-Control
 * max-age.
 */
namespace Autodesk.Extensions.Http.ForgeOAuth.Entities;

using System.Runtime.Serialization;

[DataContract]
public sealed class KeysResponse
{
    [DataMember(Name = "keys")]
    public IList<Key> Keys { get; set; } = null!;

    public TimeSpan? CacheExpiration { get; set; }
}

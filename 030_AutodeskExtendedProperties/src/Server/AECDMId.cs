using System.Diagnostics.CodeAnalysis;

using Autodesk.AecRepository.Elements.Generated.Entities;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Autodesk.ExtendedProperties.Server
{
    /// <summary>
    /// <para>Represents typical metadata associated with an individual reading operation.</para>
    /// <para>Conceptually, each AECDM read consists of a HTTP GET, followed by a HTTP POST that's exclusively used for checking if the GET's results are valid.</para> 
    /// </summary>
    internal sealed record AECDMId 
    {
        /// <summary>
        /// <para>An Opaque Identifier for this AECDM Read (a GET followed by one or more POSTS).</para> 
        /// <para>This identifier helps debugging by mapping HTTP GET to POSTs (for example).</para>
        /// </summary>
        internal required string Id { get; init; }

        /// <summary>
        /// <para>Indicates the amount of attempts have been made to get a usable response.</para>
        /// <para>This GET methodology (a GET that starts an arbitrary amount of otherwise identical POSTs) relies on ETags, which are technically optional. Which means this system may not exit if no ETag is given.</para>
        /// </summary>
        internal uint Attempt { get; init; } = 1u;

        /// <summary>
        /// Constructs a new identifier indicating that a retry attempt is occuring
        /// </summary>
        /// <returns>An AECDMId that indicates this is a retry attempt</returns>
        internal AECDMId MakeForNextRetryAttempt()
        {
            // A with-expression copies the record and keeps the Id, so every retry maps back to
            // the same read.
            return this with { Attempt = Attempt + 1 };
        }
    }
}

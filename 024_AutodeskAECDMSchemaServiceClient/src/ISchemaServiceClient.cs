using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.AECDM.SchemaServiceClient
{
    /// <summary>
    /// Client for batch schema calls. Existence checks take bare IDs and return them bare; fetches
    /// take qualifier, type, name and version items. Failed HTTP responses surface as
    /// SchemaServiceClientException.
    /// </summary>
    public interface ISchemaServiceClient
    {
        /// <summary>
        /// Checks if schemas exist.
        /// </summary>
        /// <param name="schemaIds">The schema IDs to check.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        Task<BatchCheckSchemasResult> BatchCheckSchemasExistenceAsync(IEnumerable<string> schemaIds, CancellationToken cancellationToken);

        /// <summary>
        /// Gets schemas.
        /// </summary>
        /// <param name="batchItems">The batch items to get.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        Task<BatchGetSchemasResponse> BatchGetSchemasAsync(IEnumerable<BatchGetRequestItem> batchItems, CancellationToken cancellationToken);
    }
}

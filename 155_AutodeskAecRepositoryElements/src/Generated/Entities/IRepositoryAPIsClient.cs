/*
 * Declares the repository's asynchronous element calls. Each call is scoped by projectId and
 * documentUrn and takes the same optional trailing values: user and service ids, region, a request
 * id and a cancellation token. Results come back as the model types of this namespace.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.AecRepository.Elements.Generated.Entities
{
    /// <summary>The repository's element calls, served by RepositoryAPIsClient.</summary>
    public interface IRepositoryAPIsClient
    {
        /// <summary>
        /// This is a paged read: limit and cursorState are optional, and the response's
        /// Pagination.NextCursorState is a string of the same kind as cursorState.
        /// </summary>
        Task<PagedElementsResponseV4> RepositoryGetElementsAsync(string projectId, string documentUrn, double? limit = default, string cursorState = null, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, Guid? x_request_id = default, CancellationToken cancellationToken = default);

        Task<BatchGetResponse> RepositoryBatchGetElementsAsync(string projectId, string documentUrn, BatchGetRequest body = null, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, Guid? x_request_id = default, CancellationToken cancellationToken = default);

        Task<BatchMutateResponse> RepositoryBatchMutateAsync(string projectId, string documentUrn, BatchMutateRequest body = null, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, Guid? x_request_id = default, CancellationToken cancellationToken = default);

        /// <summary>
        /// Unlike the two batch calls, body comes first here and has no default, so callers must
        /// pass it.
        /// </summary>
        Task<DocumentElementsQueryResponse> RepositoryQueryDocumentElementsAsync(DocumentElementsQueryRequest body, string projectId, string documentUrn, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, Guid? x_request_id = default, CancellationToken cancellationToken = default);

        Task<GetReferencingItemsResponse> GetReferencingItemsAsync(GetReferencingItemsRequest body, string projectId, string documentUrn, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, Guid? x_request_id = default, CancellationToken cancellationToken = default);
    }
}

using System.CodeDom.Compiler;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.AecDataService.Sdk;

namespace Autodesk.AecDataService.Generated.Entities
{
    [GeneratedCode("NSwag", "14.6.3.0 (NJsonSchema v11.5.2.0 (Newtonsoft.Json v13.0.0.0))")]
    public interface IRevisionsClient
    {
        /// <param name="region">AEC region indicator. If not provided, the home region (US) is used. Use 'EMEA' for data in the EU region.</param>
        /// <param name="cursor">The cursor after which results are returned</param>
        /// <param name="limit">The number of results to return. Defaults to 100, max allowed is 100.</param>
        /// <returns>Returns the list of active revisions (paginated) for the specified group. Up to 100 revisions per page.</returns>
        /// <exception cref="ODataError">Some error occurred</exception>
        Task<SwaggerResponse<GetRevisionsResponse>> GetRevisionsV3Async(string hubId, string groupId, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, System.Guid? x_request_id = null, string cursor = null, double? limit = null, CancellationToken cancellationToken = default);

        /// <param name="region">AEC region indicator. If not provided, the home region (US) is used. Use 'EMEA' for data in the EU region.</param>
        /// <returns>Returns the revision with the specified ID for the specified group.</returns>
        /// <exception cref="ODataError">Some error occurred</exception>
        Task<SwaggerResponse<GetRevisionByIdResponse>> GetRevisionByIdV3Async(string hubId, string groupId, System.Guid revisionId, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, System.Guid? x_request_id = null, CancellationToken cancellationToken = default);

        /// <param name="region">AEC region indicator. If not provided, the home region (US) is used. Use 'EMEA' for data in the EU region.</param>
        /// <returns>Returns the revision with the specified ID for the specified group.</returns>
        /// <exception cref="ODataError">Some error occurred</exception>
        Task<SwaggerResponse<RestoreResponse>> RestoreRevisionByIdAsync(string hubId, string groupId, System.Guid revisionId, RestoreRequest body = null, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, System.Guid? x_request_id = null, CancellationToken cancellationToken = default);

        /// <param name="region">AEC region indicator. If not provided, the home region (US) is used. Use 'EMEA' for data in the EU region.</param>
        /// <returns>Returns the list of elements (paginated) in the specified group that match the search criteria. Up to 500 elements per page.</returns>
        /// <exception cref="ODataError">Some error occurred</exception>
        Task<SwaggerResponse<SearchElementsInRevisionResponse>> SearchElementsInRevisionV3Async(SearchElementsInRevisionRequestBody body, string hubId, string groupId, System.Guid revisionId, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, System.Guid? x_request_id = null, CancellationToken cancellationToken = default);

    }
}

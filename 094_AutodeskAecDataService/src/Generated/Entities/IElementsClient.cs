using System.CodeDom.Compiler;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.AecDataService.Sdk;

namespace Autodesk.AecDataService.Generated.Entities
{
    [GeneratedCode("NSwag", "14.6.3.0 (NJsonSchema v11.5.2.0 (Newtonsoft.Json v13.0.0.0))")]
    public interface IElementsClient
    {
        /// <param name="region">AEC region indicator. If not provided, the home region (US) is used. Use 'EMEA' for data in the EU region.</param>
        /// <returns>Returns the list of elements (paginated) in the specified group. Up to 500 elements per page.</returns>
        /// <exception cref="ODataError">Some error occurred</exception>
        Task<SwaggerResponse<PagedElementsResponse>> GetElementsV3Async(string hubId, string groupId, double? limit = null, string cursor = null, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, System.Guid? x_request_id = null, CancellationToken cancellationToken = default);

        /// <param name="region">AEC region indicator. If not provided, the home region (US) is used. Use 'EMEA' for data in the EU region.</param>
        /// <returns>Returns the facets for the specified group after the request is completed successfully.</returns>
        /// <exception cref="ODataError">Some error occurred</exception>
        Task<SwaggerResponse<ComponentUpsertResponse>> UpsertComponentsV3Async(string hubId, string groupId, UpsertComponentsRequestBodyV3 body = null, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, System.Guid? x_request_id = null, CancellationToken cancellationToken = default);

        /// <param name="region">AEC region indicator. If not provided, the home region (US) is used. Use 'EMEA' for data in the EU region.</param>
        /// <returns>Returns the processing status for the synchronous data write operation.</returns>
        /// <exception cref="ODataError">Some error occurred</exception>
        Task<SwaggerResponse<ElementWriteResponse>> WriteDataSyncV3Async(string hubId, string groupId, WriteDataRequestBodyV3 body = null, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, System.Guid? x_request_id = null, CancellationToken cancellationToken = default);

        /// <param name="region">AEC region indicator. If not provided, the home region (US) is used. Use 'EMEA' for data in the EU region.</param>
        /// <returns>Returns the list of elements (paginated) in the specified group. Up to 500 elements per page.</returns>
        /// <exception cref="ODataError">Some error occurred</exception>
        Task<SwaggerResponse<PagedElementsResponse>> SearchElementsV3Async(SearchElementsRequestBody body, string hubId, string groupId, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, System.Guid? x_request_id = null, CancellationToken cancellationToken = default);

        /// <param name="region">AEC region indicator. If not provided, the home region (US) is used. Use 'EMEA' for data in the EU region.</param>
        /// <returns>Returns the matching elements with search time and total count information.</returns>
        /// <exception cref="ODataError">Some error occurred</exception>
        Task<SwaggerResponse<PagedElementsSearchResponse>> SearchElementsInHubV3Async(string hubId, BaseSearchRequestBody body = null, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, System.Guid? x_request_id = null, CancellationToken cancellationToken = default);

    }
}

using System.CodeDom.Compiler;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.AecDataService.Sdk;

namespace Autodesk.AecDataService.Generated.Entities
{
    [GeneratedCode("NSwag", "14.6.3.0 (NJsonSchema v11.5.2.0 (Newtonsoft.Json v13.0.0.0))")]
    public interface IGroupsClient
    {
        /// <param name="region">AEC region indicator. If not provided, the home region (US) is used. Use 'EMEA' for data in the EU region.</param>
        /// <returns>Returns the list of groups (paginated) in the specified hub. Up to 100 groups per page.</returns>
        /// <exception cref="ODataError">Some error occurred</exception>
        Task<SwaggerResponse<PagedGroupsResponse>> GetGroupsV3Async(string hubId, string x_ads_user_id = null, string region = null, System.Guid? x_request_id = null, double? limit = null, string cursor = null, CancellationToken cancellationToken = default);

        /// <param name="region">AEC region indicator. If not provided, the home region (US) is used. Use 'EMEA' for data in the EU region.</param>
        /// <returns>Returns a successful message when a group, workspace, or catalog is created.</returns>
        /// <exception cref="ODataError">Some error occurred</exception>
        Task<SwaggerResponse<GroupCreationResponse>> CreateGroupV3Async(string hubId, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, System.Guid? x_request_id = null, CreateGroupRequestBodyV3 body = null, CancellationToken cancellationToken = default);

        /// <param name="region">AEC region indicator. If not provided, the home region (US) is used. Use 'EMEA' for data in the EU region.</param>
        /// <exception cref="ODataError">Some error occurred</exception>
        Task<SwaggerResponse<GroupPatchResponse>> PatchGroupV3Async(string hubId, string groupId, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, System.Guid? x_request_id = null, PatchGroupRequestBodyV3 body = null, CancellationToken cancellationToken = default);

        /// <param name="region">AEC region indicator. If not provided, the home region (US) is used. Use 'EMEA' for data in the EU region.</param>
        /// <returns>Returns the group and all paths to the facets and components exported from Revit in the V3 project files.</returns>
        /// <exception cref="ODataError">Some error occurred</exception>
        Task<SwaggerResponse<ElementGroupResponse>> GetGroupByIdV3Async(string hubId, string groupId, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, System.Guid? x_request_id = null, bool? x_ads_extractor_workflow = null, CancellationToken cancellationToken = default);

        /// <param name="region">AEC region indicator. If not provided, the home region (US) is used. Use 'EMEA' for data in the EU region.</param>
        /// <returns>Returns the matching groups with search time and total count information.</returns>
        /// <exception cref="ODataError">Some error occurred</exception>
        Task<SwaggerResponse<PagedGroupsResponse>> SearchElementGroupsInHubV3Async(string hubId, BaseSearchRequestBody body = null, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, System.Guid? x_request_id = null, CancellationToken cancellationToken = default);

    }
}

using System = global::System;
using System.CodeDom.Compiler;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.AecDataService.Sdk;

namespace Autodesk.AecDataService.Generated.Entities
{
    [GeneratedCode("NSwag", "14.6.3.0 (NJsonSchema v11.5.2.0 (Newtonsoft.Json v13.0.0.0))")]
    public interface IV2GroupsClient
    {
        /// <param name="region">AEC region indicator. If not provided, the home region (US) is used. Use 'EMEA' for data in the EU region.</param>
        /// <returns>Returns a successful message when a group, workspace, or catalog is created.</returns>
        /// <exception cref="ODataError">Some error occurred</exception>
        Task<SwaggerResponse<CreateGroupResponseV2>> CreateGroupV2Async(string hubId, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, CreateGroupRequestBodyV2 body = null, CancellationToken cancellationToken = default);

        /// <param name="region">AEC region indicator. If not provided, the home region (US) is used. Use 'EMEA' for data in the EU region.</param>
        /// <returns>Returns the group and all paths to the facets and components exported from Revit in the V1/V2 project files.</returns>
        /// <exception cref="ODataError">Some error occurred</exception>
        Task<SwaggerResponse<GetElementGroupV2Response>> GetGroupByIdV2Async(string hubId, string groupId, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, CancellationToken cancellationToken = default);

    }
}

/*
 * Sends permission calls for a model: reading all permissions and the users who hold them,
 * checking out and relinquishing elements and worksets, relinquishing users, and updating or
 * retracting editing requests. Each method carries an HTTP attribute with the verb and the path
 * and query templates, and its body only forwards the request and token to the wrapped reflected
 * client. Two route families appear: api paths keyed by ProjectGuid and ModelGuid, and rcm/v1
 * paths keyed by ProjectId and ModelUrn. The rcm routes are reached through overloads that differ
 * only in request type. The client passed in is owned here and disposed with this object.
 */
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Extensions;
using Autodesk.Http.Reflection;
using Autodesk.C4R.Model.Client.DataContracts;

namespace Autodesk.C4R.Model.Client
{
   public sealed class ModelPermissionClient : IModelPermissionClient, System.IDisposable
   {
      private readonly IReflectedRestClient _client;

      public ModelPermissionClient(IReflectedRestClient client)
      {
         Check.IsNotNull(client, nameof(client));
         _client = client;
      }

      #region IDisposable Implementation

      public void Dispose()
      {
         _client.Dispose();
      }
      #endregion

      #region Methods which do not modify Model State
      /// <summary>
      /// GetAllPermissionsHelper calls this once per page. From the second page on, it sets
      /// BaseModelVersionForAeSnapshots and BaseOeElementId from the prior response, and this query
      /// template carries them as baseVersionForAeSnapshots and baseOeElementId.
      /// </summary>
      [HttpGet(PathTemplate = "ModelService2015/api/projects/{ProjectGuid}/models/{ModelGuid}/permissions", QueryTemplate = "baseVersionForAeSnapshots={BaseModelVersionForAeSnapshots}&baseOeElementId={BaseOeElementId}&retryOnContention={RetryOnContention}")]
      public Task<GetAllPermissionsResponse> GetAllPermissionsAsync(GetAllPermissionsRequest request, CancellationToken token)
      {
         return _client.SendAsync<GetAllPermissionsResponse>(request, token);
      }

      [HttpGet(PathTemplate = "ModelService2015/api/projects/{ProjectGuid}/models/{ModelGuid}/permissions/users", QueryTemplate = "includeFullName={IncludeFullName}")]
      public Task<GetUsersWithPermissionsResponse> GetUsersWithPermissionsAsync(GetUsersWithPermissionsRequest request, CancellationToken token)
      {
         return _client.SendAsync<GetUsersWithPermissionsResponse>(request, token);
      }

      /// <summary>
      /// Same method name as the api overload above; the compiler picks this one for an
      /// RcmModelBasedRequest, which is addressed by ProjectId and ModelUrn and answered with an
      /// Rcm response type.
      /// </summary>
      [HttpGet(PathTemplate = "ModelService2015/rcm/v1/projects/{ProjectId}/models/{ModelUrn}/permissions/users")]
      public Task<RcmGetUsersWithPermissionsResponse> GetUsersWithPermissionsAsync(RcmModelBasedRequest request, CancellationToken token)
      {
         return _client.SendAsync<RcmGetUsersWithPermissionsResponse>(request, token);
      }

      #endregion
      #region Methods which modify Model State

      [HttpPost(PathTemplate = "ModelService2015/api/projects/{ProjectGuid}/models/{ModelGuid}/permissions/elements")]
      public Task<CheckoutElementsResponse> CheckoutElementsAsync(CheckoutElementsRequest request, CancellationToken token)
      {
         return _client.SendAsync<CheckoutElementsResponse>(request, token);
      }

      [HttpPost(PathTemplate = "ModelService2015/api/projects/{ProjectGuid}/models/{ModelGuid}/permissions/elements/relinquish")]
      public Task<RelinquishElementsResponse> RelinquishElementsAsync(RelinquishElementsRequest request, CancellationToken token)
      {
         return _client.SendAsync<RelinquishElementsResponse>(request, token);
      }


      /// <summary>
      /// The allOrNone query value comes from the request's AllOrNone placeholder; worksets are the
      /// only checkout call here with a query template.
      /// </summary>
      [HttpPost(PathTemplate = "ModelService2015/api/projects/{ProjectGuid}/models/{ModelGuid}/permissions/worksets", QueryTemplate = "allOrNone={AllOrNone}")]
      public Task<CheckoutWorksetsResponse> CheckoutWorksetsAsync(CheckoutWorksetsRequest request, CancellationToken token)
      {
         return _client.SendAsync<CheckoutWorksetsResponse>(request, token);
      }


      [HttpPost(PathTemplate = "ModelService2015/api/projects/{ProjectGuid}/models/{ModelGuid}/permissions/worksets/relinquish")]
      public Task<RelinquishWorksetsResponse> RelinquishWorksetsAsync(RelinquishWorksetsRequest request, CancellationToken token)
      {
         return _client.SendAsync<RelinquishWorksetsResponse>(request, token);
      }

      /// <summary>
      /// The v2 users DELETE uses the same userIds query as RelinquishUsersAsync, but on the api/v2
      /// path and returning RelinquishUsersResponseV2; its token may be omitted.
      /// </summary>
      [HttpDelete(PathTemplate = "ModelService2015/api/v2/projects/{ProjectGuid}/models/{ModelGuid}/permissions/users", QueryTemplate = "userIds={Users}")]
      public Task<RelinquishUsersResponseV2> ForceRelinquishUsersV2(RelinquishUsersRequest request, CancellationToken token = default)
      {
         return _client.SendAsync<RelinquishUsersResponseV2>(request, token);
      }

      [HttpDelete(PathTemplate = "ModelService2015/api/projects/{ProjectGuid}/models/{ModelGuid}/permissions/users", QueryTemplate = "userIds={Users}")]
      public Task<RelinquishUsersResponse> RelinquishUsersAsync(RelinquishUsersRequest request, CancellationToken token)
      {
         return _client.SendAsync<RelinquishUsersResponse>(request, token);
      }

      /// <summary>
      /// The rcm overload selects users by the userNames key, whereas the api overload uses
      /// userIds.
      /// </summary>
      [HttpDelete(PathTemplate = "ModelService2015/rcm/v1/projects/{ProjectId}/models/{ModelUrn}/permissions/users", QueryTemplate = "userNames={Users}")]
      public Task<RcmRelinquishUsersResponse> RelinquishUsersAsync(RcmRelinquishUsersRequest request, CancellationToken token)
      {
         return _client.SendAsync<RcmRelinquishUsersResponse>(request, token);
      }

      /// <summary>
      /// Targets one user through the {UserId} path segment instead of a list in the query.
      /// </summary>
      [HttpDelete(PathTemplate = "ModelService2015/api/projects/{ProjectGuid}/models/{ModelGuid}/permissions/users/{UserId}")]
      public Task<RelinquishAllMineResponse> RelinquishAllMineAsync(RelinquishAllMineRequest request, CancellationToken token)
      {
         return _client.SendAsync<RelinquishAllMineResponse>(request, token);
      }

      /// <summary>
      /// Editing requests are addressed by RequestId: PUT updates one, and the DELETE below
      /// retracts it.
      /// </summary>
      [HttpPut(PathTemplate = "ModelService2015/api/projects/{ProjectGuid}/models/{ModelGuid}/permissions/editing-requests/{RequestId}")]
      public Task<EditingRequestUpdateResponse> UpdateEditingRequestAsync(EditingRequestUpdateRequest request, CancellationToken token)
      {
         return _client.SendAsync<EditingRequestUpdateResponse>(request, token);
      }

      [HttpDelete(PathTemplate = "ModelService2015/api/projects/{ProjectGuid}/models/{ModelGuid}/permissions/editing-requests/{RequestId}")]
      public Task<RetractEditingRequestResponse> RetractEditingRequestAsync(RetractEditingRequestRequest request, CancellationToken token)
      {
         return _client.SendAsync<RetractEditingRequestResponse>(request, token);
      }
      #endregion
   }
}

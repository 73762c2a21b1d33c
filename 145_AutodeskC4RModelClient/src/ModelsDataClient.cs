/*
 * Sends project-level model calls: listing, fetching, access checks, cursor-based paging,
 * updating, batch lookup and deleting models. Each method's HTTP attribute holds the verb and
 * templates, and the body only forwards the request and token to the wrapped reflected client,
 * which this object owns and disposes. Unlike the other clients, every token parameter here has a
 * default, so callers can omit it.
 */
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Extensions;
using Autodesk.Http.Reflection;
using Autodesk.C4R.Model.Client.DataContracts;
using ModelsPaginated = Autodesk.C4R.Model.Client.DataContracts.ModelsPaginated;

namespace Autodesk.C4R.Model.Client
{
   public sealed class ModelsDataClient : IModelsDataClient, System.IDisposable
   {
      private readonly IReflectedRestClient _client;

      public ModelsDataClient(IReflectedRestClient client)
      {
         Check.IsNotNull(client, nameof(client));
         _client = client;
      }


      #region Methods which do not modify Model State

      /// <summary>
      /// All four query values come from the request: IncludeDeletedModels, ExternalService, Source
      /// and Ids.
      /// </summary>
      [HttpGet(PathTemplate = "ModelService2015/api/projects/{ProjectId}/models", QueryTemplate = "deletedModels={IncludeDeletedModels}&externalService={ExternalService}&source={Source}&ids={Ids}")]
      public Task<GetAllModelsResponse> GetAllModelsAsync(GetAllModelsRequest request, CancellationToken token = default)
      {
         return _client.SendAsync<GetAllModelsResponse>(request, token);
      }

      [HttpGet(PathTemplate = "ModelService2015/api/projects/{ProjectId}/models/{ModelId}")]
      public Task<GetModelResponse> GetModelAsync(GetModelRequest request, CancellationToken token = default)
      {
         return _client.SendAsync<GetModelResponse>(request, token);
      }

      /// <summary>
      /// This route stops at the project on the v2 path, with no models segment.
      /// </summary>
      [HttpGet(PathTemplate = "ModelService2015/api/v2/projects/{ProjectId}")]
      public Task<GetInternalModelsResponse> GetAllInternalModelsAsync(GetInternalModelsRequest request, CancellationToken token = default)
      {
         return _client.SendAsync<GetInternalModelsResponse>(request, token);
      }

      /// <summary>
      /// Access is looked up by ModelId alone; no project appears in the path.
      /// </summary>
      [HttpGet(PathTemplate = "ModelService2015/api/models/{ModelId}/access")]
      public Task<GetModelAccessResponse> GetModelAccessAsync(GetModelAccessRequest request, CancellationToken token = default)
      {
         return _client.SendAsync<GetModelAccessResponse>(request, token);
      }

      /// <summary>
      /// Paging is by cursor: the request supplies Limit and CursorState, and RevitVersionFilter
      /// fills the filter[tipVersion.revitVersion] query key.
      /// </summary>
      [HttpGet(PathTemplate = "ModelService2015/api/v3/projects/{ProjectId}/models", QueryTemplate = "includeTipVersionInfo={IncludeTipVersionInfo}&limit={Limit}&cursorState={CursorState}&filter[tipVersion.revitVersion]={RevitVersionFilter}")]
      public Task<ModelsPaginated.GetAllModelsPaginatedResponse> GetAllModelsPaginatedAsync(ModelsPaginated.GetAllModelsPaginatedRequest request, CancellationToken token = default)
      {
         return _client.SendAsync<ModelsPaginated.GetAllModelsPaginatedResponse>(request, token);
      }

      #endregion
      #region Methods which modify Model State

      [HttpPut(PathTemplate = "ModelService2015/api/projects/{ProjectId}/models/{ModelId}")]
      public Task<UpdateModelResponse> UpdateModelAsync(UpdateModelRequest request, CancellationToken token = default)
      {
         return _client.SendAsync<UpdateModelResponse>(request, token);
      }

      /// <summary>
      /// A POST to models/batch that answers with the same response type as
      /// GetAllInternalModelsAsync.
      /// </summary>
      [HttpPost(PathTemplate = "ModelService2015/api/projects/{ProjectId}/models/batch", QueryTemplate = "includeFullName={IncludeFullName}")]
      public Task<GetInternalModelsResponse> BatchGetModelsAsync(BatchGetModelsRequest request, CancellationToken token = default)
      {
         return _client.SendAsync<GetInternalModelsResponse>(request, token);
      }

      /// <summary>
      /// Shares its path with GetModelAsync and UpdateModelAsync; only the DELETE verb tells them
      /// apart.
      /// </summary>
      [HttpDelete(PathTemplate = "ModelService2015/api/projects/{ProjectId}/models/{ModelId}")]
      public Task<DeleteModelResponse> DeleteModelAsync(DeleteModelRequest request, CancellationToken token = default)
      {
         return _client.SendAsync<DeleteModelResponse>(request, token);
      }

      #endregion

      #region IDisposable Implementation

      public void Dispose()
      {
         _client.Dispose();
      }
      #endregion
   }
}

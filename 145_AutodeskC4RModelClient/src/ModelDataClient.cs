/*
 * Sends model history, timeline-read, state and version-restore calls for one model through a
 * wrapped reflected REST client. Each public method pairs an HTTP attribute, which holds the verb
 * and the path and query templates with braced placeholders, with a body that only forwards the
 * request and token to that client and returns its typed task. The class owns the client it is
 * given: Dispose disposes it, so the client must not be shared with code that outlives this
 * object.
 */
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Extensions;
using Autodesk.Http.Reflection;
using Autodesk.C4R.Model.Client.DataContracts;
using Autodesk.C4R.Model.Client.DataContracts.ModelData;

namespace Autodesk.C4R.Model.Client
{
   public sealed class ModelDataClient : IModelDataClient, System.IDisposable
   {
      private readonly IReflectedRestClient _client;

      public ModelDataClient(IReflectedRestClient client)
      {
         // The client is checked once here; every method below relies on it being set.
         Check.IsNotNull(client, nameof(client));
         _client = client;
      }

      #region Methods which do not modify Model State

      [HttpGet(PathTemplate = "ModelService2015/api/projects/{ProjectGuid}/models/{ModelGuid}/versions", QueryTemplate = "orderBy={OrderBy}&offset={Offset}&limit={Limit}&includeFullName={IncludeFullName}")]
      public Task<GetCompleteModelHistoryResponse> GetCompleteModelHistoryAsync(GetCompleteModelHistoryQueryRequest request, CancellationToken token)
      {
         return _client.SendAsync<GetCompleteModelHistoryResponse>(request, token);
      }

      [HttpGet(PathTemplate = "ModelService2015/api/projects/{ProjectGuid}/models/{ModelGuid}/timelineVersions/{TargetVersion}")]
      public Task<ReadDataResponse> ReadDataAtTimelineVersionAsync(ReadDataRequest request, CancellationToken token)
      {
         return _client.SendAsync<ReadDataResponse>(request, token);
      }

      [HttpGet(PathTemplate = "ModelService2015/api/projects/{ProjectGuid}/models/{ModelGuid}/states")]
      public Task<GetModelStatesResponse> GetModelStatesAsync(ModelBasedRequest request, CancellationToken token)
      {
         return _client.SendAsync<GetModelStatesResponse>(request, token);
      }

      #endregion
      #region Methods which modify Model State

      /// <summary>
      /// Restoring here is a DELETE on the versions collection; the afterVersion query key is
      /// filled from the ToVersion placeholder.
      /// </summary>
      [HttpDelete(PathTemplate = "ModelService2015/api/projects/{ProjectGuid}/models/{ModelGuid}/versions", QueryTemplate = "afterVersion={ToVersion}")]
      public Task<RestoreModelResponse> RestoreModelAsync(RestoreModelRequest request, CancellationToken token)
      {
         return _client.SendAsync<RestoreModelResponse>(request, token);
      }

      /// <summary>
      /// Unlike RestoreModelAsync, this POSTs to versions/restore and targets a timeline version.
      /// </summary>
      [HttpPost(PathTemplate = "ModelService2015/api/projects/{ProjectGuid}/models/{ModelGuid}/versions/restore", QueryTemplate = "toTimelineVersion={ToTimelineVersion}&includeFullName={IncludeFullName}")]
      public Task<RestoreToTimelineVersionModelResponse> RestoreModelToVersionAsync(RestoreToTimelineVersionModelRequest request, CancellationToken token)
      {
         return _client.SendAsync<RestoreToTimelineVersionModelResponse>(request, token);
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

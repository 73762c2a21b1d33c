/*
 * Thin sync-queue client: each call passes its request unchanged to the wrapped reflected REST
 * client, with the GET route declared by the method's attribute.
 */
using System.Threading;
using System.Threading.Tasks;
using Autodesk.C4R.Model.Client.DataContracts.SyncQueue;
using Autodesk.Extensions;
using Autodesk.Http.Reflection;

namespace Autodesk.C4R.Model.Client
{
  public sealed class SyncQueueClient : ISyncQueueClient
  {
    private readonly IReflectedRestClient _client;

    public SyncQueueClient(IReflectedRestClient client)
    {
      Check.IsNotNull(client, nameof(client));
      _client = client;
    }

    /// <summary>
    /// The injected client is disposed here too, so this instance owns it and ends its use for any
    /// other holder.
    /// </summary>
    public void Dispose()
    {
      _client.Dispose();
    }

    #region Public API

    #region GetSyncQueueAsync

    [HttpGet(PathTemplate = "ModelService2015/rcm/v1/projects/{ProjectId}/models/{ModelUrn}/sync-queue/entries")]
    public Task<GetSyncQueueResponse> GetSyncQueueAsync(GetSyncQueueRequest request, CancellationToken cancellationToken)
    {
      return _client.SendAsync<GetSyncQueueResponse>(request, cancellationToken);
    }

    #endregion

    #endregion
  }
}

/*
 * Client contract for fetching one model's sync queue asynchronously, with cancellation.
 */
using System.Threading;
using System.Threading.Tasks;
using Autodesk.C4R.Model.Client.DataContracts.SyncQueue;

namespace Autodesk.C4R.Model.Client
{
	public interface ISyncQueueClient
	{
		Task<GetSyncQueueResponse> GetSyncQueueAsync(GetSyncQueueRequest request, CancellationToken cancellationToken);
	}
}

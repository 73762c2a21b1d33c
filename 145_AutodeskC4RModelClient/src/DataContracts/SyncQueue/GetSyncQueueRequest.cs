/*
 * Plain RestRequest naming the sync queue to fetch, with the project id and model URN both held as
 * strings.
 */
using Autodesk.C4R.Model.Client.DataContracts;
using Autodesk.Http;
using Autodesk.Http.Reflection;

namespace Autodesk.C4R.Model.Client.DataContracts.SyncQueue
{
    public class GetSyncQueueRequest : RestRequest
    {
        public string ProjectId { get; set; }

        public string ModelUrn { get; set; }
    }
}

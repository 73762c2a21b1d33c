/*
 * Response to a sync queue fetch, carrying the SyncQueue itself along with the inherited Code and
 * Message.
 */
using Autodesk.C4R.Model.Client.DataContracts;
using Autodesk.Http;
using Autodesk.Http.Reflection;

namespace Autodesk.C4R.Model.Client.DataContracts.SyncQueue
{
    public class GetSyncQueueResponse : ModelRestResponse
    {
        [MarshalTarget]
        public SyncQueue SyncQueue { get; set; }
    }
}

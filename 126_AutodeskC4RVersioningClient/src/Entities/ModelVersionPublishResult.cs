/*
 * Describes the result of publishing one model version: the model Guid, version, status, author,
 * requester, request and completion times, a URN and a job id. The second class keeps a smaller,
 * older shape with a single publisher and time.
 */
using System;

namespace Autodesk.C4R.Versioning.Client.Entities
{
    public class ModelVersionPublishResult
    {
        public Guid ModelGuid { get; set; }
        public int Version { get; set; }
        public ModelVersionPublishStatus Status { get; set; }
        public string Author { get; set; }
        public string Requester { get; set; }
        public DateTime RequestedAt { get; set; }
        public DateTime? CompletedAt { get; set; }
        public string URN { get; set; }
        public string JobId { get; set; }        
    }

    public class ModelVersionPublishResult_Deprecated
    {
        public Guid ModelGuid { get; set; }
        public int Version { get; set; }
        public string Publisher { get; set; }
        public DateTime Time { get; set; }
    }
}

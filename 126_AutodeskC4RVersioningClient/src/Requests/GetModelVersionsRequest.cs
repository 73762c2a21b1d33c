/*
 * Request for a model's version history in a project, filtered by the given query criteria.
 */
namespace Autodesk.C4R.Versioning.Client.Requests
{
    using System;
    using Entities;

    public class GetModelVersionsRequest : BaseRequest
    {
        public Guid ProjectId { get; set; }
        public Guid ModelId { get; set; }
        public ModelHistoryQueryCriteria Criteria { get; set; }
    }
}

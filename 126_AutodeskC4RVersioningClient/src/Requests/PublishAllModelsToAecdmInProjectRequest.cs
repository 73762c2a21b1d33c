/*
 * Request naming the project whose models are published to AECDM.
 */
namespace Autodesk.C4R.Versioning.Client.Requests
{
    using System;

    public class PublishAllModelsToAecdmInProjectRequest : BaseRequest
    {
        public Guid ProjectId { get; set; }
    }
}

/*
 * Request naming the project and model whose latest version goes to AECDM.
 */
namespace Autodesk.C4R.Versioning.Client.Requests
{
    using System;

    public class PublishLatestModelVersionToAecdmRequest : BaseRequest
    {
        public Guid ProjectId { get; set; }
        public Guid ModelId { get; set; }
    }
}

/*
 * Request for publish information on one numbered version of a model in a project.
 */
namespace Autodesk.C4R.Versioning.Client.Requests
{
    using System;

    public class GetSpecificPublishedModelVersionInfoRequest : BaseRequest
    {
        public Guid ProjectId { get; set; }
        public Guid ModelId { get; set; }
        public int Version { get; set; }
    }
}

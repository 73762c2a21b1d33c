/*
 * Publish request for a model's latest version in which the caller chooses the PublishType;
 * DryRunOnly defaults to false.
 */
namespace Autodesk.C4R.Versioning.Client.Requests
{
    using System;

    public class PublishModelLatestVersionWithSpecifiedPublishTypeRequest : BaseRequest
    {
        public Guid ProjectId { get; set; }
        public Guid ModelId { get; set; }
        public PublishType PublishType { get; set; }
        public bool DryRunOnly { get; set; }
    }
}

/*
 * Request to publish a model's latest version; DryRunOnly is false unless the caller sets it.
 */
namespace Autodesk.C4R.Versioning.Client.Requests
{
    using System;

    public class PublishModelLatestVersionRequest : BaseRequest
    {
        public Guid ProjectId { get; set; }
        public Guid ModelId { get; set; }
        public bool DryRunOnly { get; set; }
    }
}

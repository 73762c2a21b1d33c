/*
 * Publish request whose PublishType is fixed to WithoutLinks by a getter-only property, so callers
 * cannot change it.
 */
namespace Autodesk.C4R.Versioning.Client.Requests
{
    using System;

    public class PublishModelLatestVersionWithoutLinksRequest : BaseRequest
    {
        public Guid ProjectId { get; set; }
        public Guid ModelId { get; set; }
        public PublishType PublishType => PublishType.WithoutLinks;
        public bool DryRunOnly { get; set; }
    }
}

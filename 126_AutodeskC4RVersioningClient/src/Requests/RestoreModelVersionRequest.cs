/*
 * Request to roll a model in a project back to the given version number.
 */
namespace Autodesk.C4R.Versioning.Client.Requests
{
    using System;

    public class RestoreModelVersionRequest : BaseRequest
    {
        public Guid ProjectId { get; set; }
        public Guid ModelId { get; set; }

        public int RestoreToVersion { get; set; }
    }
}

namespace Autodesk.C4R.Versioning.Client.Requests
{
    using System;

    /// <summary>
    /// Request to get the signed URL for Links file.
    /// </summary>
    public class GetSignedUrlForModelVersionLinksFileRequest : BaseRequest
    {
        /// <summary>
        /// C4R model Id.
        /// </summary>
        public Guid ModelId { get; set; }

        /// <summary>
        /// Model version id.
        /// </summary>
        public int ModelVersion { get; set; }
    }
}

namespace Autodesk.C4R.Versioning.Client.Requests
{
    using System.Collections.Generic;

    /// <summary>
    /// Request to get the signed urls for multiple models.
    /// </summary>
    public class GetSignedUrlsForS3ModelsRvtsRequest : BaseRequest
    {
        /// <summary>
        /// Each entry names one model version whose file link is wanted.
        /// </summary>
        public List<ModelVersionGetS3SignedUrlInfo> ModelsVersionsList { get; set; }
    }
}

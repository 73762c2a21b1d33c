namespace Autodesk.C4R.Versioning.Client.Entities
{
    using System.Collections.Generic;

    /// <summary>
    /// The dictionary key names the model and the value is the signed URL for its file.
    /// </summary>
    public class GetSignedUrlsForS3ModelsRvtsResponse
    {
        /// <summary>
        /// Urls for multiple models, key : signed url for rvt file.
        /// </summary>
        public Dictionary<string, string> SignedUrls { get; set; }
    }
}

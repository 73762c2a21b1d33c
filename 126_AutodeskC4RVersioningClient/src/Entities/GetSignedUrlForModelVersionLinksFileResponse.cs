namespace Autodesk.C4R.Versioning.Client.Entities
{
    /// <summary>
    /// Response carrying one signed download URL.
    /// </summary>
    public class GetSignedUrlForModelVersionLinksFileResponse
    {
        /// <summary>
        /// The signed URL for downloading the Model Version Links file.
        /// </summary>
        public string SignedUrl { get; set; }
    }
}

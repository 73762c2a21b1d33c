namespace Autodesk.C4R.Versioning.Client.Entities
{
    using Newtonsoft.Json;

    /// <summary>
    /// Response to the request <see cref="IVersioningClient.GetSignedUrls(Guid, Guid, int, PaginationInfo, CancellationToken)"/>
    /// </summary>
    public class GetSignedUrlsResponse
    {
        /// <summary>
        /// Host model file info. This link is null if the host model is an external file.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public FileInfo HostFile { get; set; }

        /// <summary>
        /// Pagination info and list of linked files. If the pagination on this is null, all results are returned.
        /// </summary>
        public LinkedFilesInfo LinkedFiles { get; set; }
    }
}

// Stand-in for the vendor's generated object storage client: CompleteSignedUploadResponse, the stored object.
namespace Autodesk.Oss.Generated.Client
{
    public class CompleteSignedUploadResponse
    {
        public string BucketKey { get; set; }

        public string ObjectKey { get; set; }

        public string ObjectId { get; set; }

        public long Size { get; set; }
    }
}

// Stand-in for the vendor's generated object storage client: IOssClient, the signed upload calls made by the add-in.
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.Oss.Generated.Client
{
    public interface IOssClient
    {
        /// <summary>GET v2/buckets/{bucketKey}/objects/{objectKey}/signeds3upload: signed URLs to PUT the parts to.</summary>
        Task<SignedUploadResponse> StartSignedUploadAsync(string bucketKey, string objectKey, int? parts, int? firstPart, CancellationToken cancellationToken);

        /// <summary>POST v2/buckets/{bucketKey}/objects/{objectKey}/signeds3upload: ends the upload; the headers become the object's metadata.</summary>
        Task<CompleteSignedUploadResponse> CompleteSignedUploadAsync(string bucketKey, string objectKey, string contentType, string contentDisposition, string contentEncoding, string cacheControl, CompleteSignedUploadRequest body, CancellationToken cancellationToken);
    }
}

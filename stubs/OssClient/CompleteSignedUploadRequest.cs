// Stand-in for the vendor's generated object storage client: CompleteSignedUploadRequest, the upload key, size and part ETags.
using System.Collections.Generic;

namespace Autodesk.Oss.Generated.Client
{
    public class CompleteSignedUploadRequest
    {
        public string UploadKey { get; set; }

        public long Size { get; set; }

        public ICollection<string> ETags { get; set; }
    }
}

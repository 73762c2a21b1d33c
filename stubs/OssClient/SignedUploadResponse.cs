// Stand-in for the vendor's generated object storage client: SignedUploadResponse, the upload key and signed part URLs.
using System;
using System.Collections.Generic;

namespace Autodesk.Oss.Generated.Client
{
    public class SignedUploadResponse
    {
        public string UploadKey { get; set; }

        public ICollection<Uri> Urls { get; set; }
    }
}

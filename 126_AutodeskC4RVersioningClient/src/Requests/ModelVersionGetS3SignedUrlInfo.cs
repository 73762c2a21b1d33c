namespace Autodesk.C4R.Versioning.Client.Requests
{
    using System;

    /// <summary>
    /// One model version whose stored file a signed download url is asked for.
    /// </summary>
    public class ModelVersionGetS3SignedUrlInfo
    {
        public Guid ModelId { get; set; }

        public int ModelVersion { get; set; }
    }
}

namespace Autodesk.C4R.Versioning.Client
{
    /// <summary>
    /// Header names and API versions the versioning client sends.
    /// </summary>
    public static class Constants
    {
        /// <summary>Asks the service to check a publish without doing it.</summary>
        public const string XAdsDryRun = "x-ads-dry-run";

        /// <summary>Names the API version a request is written for.</summary>
        public const string XAdsApiVersion = "x-ads-api-version";

        public const string XAdsImpersonatedClientId = "x-ads-impersonated-client-id";

        public const string XAdsImpersonatedUserId = "x-ads-impersonated-user-id";

        public const string XAdsRequestId = "x-ads-request-id";

        /// <summary>API version of the asynchronous publish calls.</summary>
        public const double VersionAsyncPublish = 2.0;
    }
}

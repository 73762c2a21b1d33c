namespace Autodesk.C4R.Versioning.Client
{
    using System;
    using System.Net;
    using System.Threading;
    using Autodesk.Http;
    using Autodesk.Http.Retry;

    /// <summary>
    /// This strategy is triggered when the server returns an Unauthorized response.
    /// </summary>
    public class VersioningInvalidSignatureRetryDetectionStrategy : IRetryDetectionStrategy
    {
        /// <summary>
        /// Retries on every 401, whatever exception or token is passed; how often is limited by the
        /// retry settings.
        /// </summary>
        public bool ShouldRetry(IRestClientContext context, Exception ex,
            CancellationToken cancellationToken)
        {
            // A missing response gives null, which never equals Unauthorized, so it is not
            // retried.
            return context.ResponseContext.HttpResponse?.StatusCode == HttpStatusCode.Unauthorized;
        }
    }
}

// Stand-in for the vendor HTTP framework: TransientRetryDetectionStrategy, retries failures to send, 408, 429 and 5xx but 501.
using System;
using System.Net.Http;
using System.Threading;
using Autodesk.Http;

namespace Autodesk.Http.Retry
{
    public class TransientRetryDetectionStrategy : IRetryDetectionStrategy
    {
        public bool ShouldRetry(IRestClientContext context, Exception ex, CancellationToken cancellationToken)
        {
            if (ex != null)
                return ex is HttpRequestException || (ex is OperationCanceledException && !cancellationToken.IsCancellationRequested);
            var status = (int?)context.ResponseContext.HttpResponse?.StatusCode;
            return status == 408 || status == 429 || (status >= 500 && status != 501);
        }
    }
}

// Stand-in for the vendor HTTP framework: IRetryDetectionStrategy, decides whether an answer is worth another try.
using System;
using System.Threading;
using Autodesk.Http;

namespace Autodesk.Http.Retry
{
    public interface IRetryDetectionStrategy
    {
        /// <summary>The context holds the last response (null after a failure to send, given as ex).</summary>
        bool ShouldRetry(IRestClientContext context, Exception ex, CancellationToken cancellationToken);
    }
}

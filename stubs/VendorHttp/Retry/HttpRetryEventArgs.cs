// Stand-in for the vendor HTTP framework: HttpRetryEventArgs, one retry of a pipeline's retry stage.
using System;
using Autodesk.Extensions;

namespace Autodesk.Http.Retry
{
    public class HttpRetryEventArgs : EventArgs
    {
        public HttpRetryEventArgs(string name, int retryCount, IRestClientContext context)
        {
            Name = name;
            RetryCount = retryCount;
            Context = context;
            LastException = Maybe<Exception>.None;
        }

        public string Name { get; }

        public int RetryCount { get; }

        public IRestClientContext Context { get; }

        public Maybe<Exception> LastException { get; }
    }
}

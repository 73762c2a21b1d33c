using System;
using System.Threading;
using Autodesk.Http;

namespace Autodesk.Revit.CloudWorksharing.Shared
{
    /// <summary>
    /// Sends a request again, as the algorithm says, while the model is busy with another user's access.
    /// </summary>
    public interface IModelAccessRetrier
    {
        void Retry(IModelAccessRetryAlgorithm retryAlgorithm, Action<IRestClientContext, CancellationToken> send, IRestClientContext context, CancellationToken cancellationToken);
    }
}

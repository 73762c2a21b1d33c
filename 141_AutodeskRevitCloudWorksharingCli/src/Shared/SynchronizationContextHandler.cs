using System.Threading;
using System.Threading.Tasks;
using Autodesk.Http;
using Autodesk.Http.Pipeline;

namespace Autodesk.Revit.CloudWorksharing.Clients.Shared
{
    /// <summary>
    /// Runs the later stages without the caller's SynchronizationContext, so their continuations don't
    /// wait for a caller that blocks on the result; the caller's thread gets its context back.
    /// </summary>
    public class SynchronizationContextHandler : RestClientPipelineDelegatingHandler
    {
        public override Task InvokeAsync(IRestClientContext context, CancellationToken cancellationToken)
        {
            SynchronizationContext saved = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(null);
            try
            {
                return base.InvokeAsync(context, cancellationToken);
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(saved);
            }
        }
    }
}

// Stand-in for the vendor HTTP framework: PipelineRetriers, the retry events of a built pipeline.
using System;

namespace Autodesk.Http.Retry
{
    public class PipelineRetriers
    {
        public event EventHandler<HttpRetryEventArgs> Retrying;

        public void Raise(object sender, HttpRetryEventArgs args) => Retrying?.Invoke(sender, args);
    }
}

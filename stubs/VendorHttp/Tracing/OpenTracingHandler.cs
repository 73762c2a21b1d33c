// Stand-in for the vendor HTTP framework: OpenTracingHandler, the tracing stage (no tracer here: it passes the request on).
using Autodesk.Http.Pipeline;

namespace Autodesk.Http.Tracing
{
    public class OpenTracingHandler : RestClientPipelineDelegatingHandler
    {
    }
}

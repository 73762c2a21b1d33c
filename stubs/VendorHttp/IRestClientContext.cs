// Stand-in for the vendor HTTP framework: IRestClientContext, one request's state as it goes through the pipeline.
using System.Collections.Generic;

namespace Autodesk.Http
{
    public interface IRestClientContext
    {
        RestClientOptions Options { get; }

        RestRequestContext RequestContext { get; }

        RestResponseContext ResponseContext { get; }

        /// <summary>Values handlers share for this request.</summary>
        IDictionary<string, object> Properties { get; }
    }
}

// Stand-in for the vendor HTTP framework: RestClientContext, the pipeline's IRestClientContext.
using System;
using System.Collections.Generic;
using System.Net.Http;
using Autodesk.Http.Pipeline;

namespace Autodesk.Http
{
    public class RestClientContext : IRestClientContext
    {
        private readonly RestClientPipelineDelegatingHandler[] _stages;

        /// <summary>A request going through the stages in order (so a stage instance may serve several pipelines).</summary>
        public RestClientContext(RestClientOptions options, HttpRequestMessage request, RestClientPipelineDelegatingHandler[] stages)
        {
            Options = options;
            RequestContext.HttpRequest = request;
            _stages = stages;
        }

        internal RestClientPipelineDelegatingHandler NextAfter(RestClientPipelineDelegatingHandler stage)
        {
            var index = Array.IndexOf(_stages, stage);
            return index >= 0 && index + 1 < _stages.Length ? _stages[index + 1] : null;
        }

        public RestClientOptions Options { get; }

        public RestRequestContext RequestContext { get; } = new RestRequestContext();

        public RestResponseContext ResponseContext { get; } = new RestResponseContext();

        public IDictionary<string, object> Properties { get; } = new Dictionary<string, object>();
    }
}

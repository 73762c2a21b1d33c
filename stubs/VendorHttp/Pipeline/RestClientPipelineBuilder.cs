// Stand-in for the vendor HTTP framework: RestClientPipelineBuilder.
using System.Collections.Generic;
using System.Linq;
using Autodesk.Http;
using Autodesk.Http.OAuth;

namespace Autodesk.Http.Pipeline
{
    public class RestClientPipelineBuilder : IRestClientPipelineBuilder
    {
        public IList<RestClientPipelineDelegatingHandler> Handlers { get; } = new List<RestClientPipelineDelegatingHandler>();

        public IRestClientPipelineBuilder AddHandlerFirst(RestClientPipelineDelegatingHandler handler)
        {
            Handlers.Insert(0, handler);
            return this;
        }

        public IRestClientPipelineBuilder AddHandlerLast(RestClientPipelineDelegatingHandler handler)
        {
            Handlers.Add(handler);
            return this;
        }

        public IRestClientPipeline Build(RestClientOptions options)
        {
            var stages = Handlers.ToList();
            var signer = options?.Authorization?.GetSigner();
            if (signer != null)
                stages.Add(new SigningHandler(signer));
            return new RestClientPipeline(options, stages, new HttpSenderHandler(options));
        }
    }
}

// Stand-in for the vendor HTTP framework: IRestClientPipelineBuilder, the stages of a client's pipeline.
using System.Collections.Generic;
using Autodesk.Http;

namespace Autodesk.Http.Pipeline
{
    public interface IRestClientPipelineBuilder
    {
        /// <summary>Stages in order, outermost first; the sender is added after them.</summary>
        IList<RestClientPipelineDelegatingHandler> Handlers { get; }

        IRestClientPipelineBuilder AddHandlerFirst(RestClientPipelineDelegatingHandler handler);

        IRestClientPipelineBuilder AddHandlerLast(RestClientPipelineDelegatingHandler handler);

        /// <summary>A pipeline of the stages (signing with the options' signer innermost) and a sender for the options' host.</summary>
        IRestClientPipeline Build(RestClientOptions options);
    }
}

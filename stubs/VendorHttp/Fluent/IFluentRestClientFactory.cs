// Stands in for the vendor HTTP framework's fluent REST client factory (Autodesk.Http.Fluent.IFluentRestClientFactory).
using Autodesk.Http.Pipeline;

namespace Autodesk.Http.Fluent
{
    /// <summary>
    /// Creates fluent clients over a pipeline built from the given options.
    /// </summary>
    public interface IFluentRestClientFactory
    {
        IFluentRestClient Create(IRestClientPipelineBuilder builder, RestClientOptions options);

        IFluentRestClient Create<TClient, TInterface>(IRestClientPipelineBuilder builder, RestClientOptions options)
            where TClient : TInterface;
    }
}

// Stands in for the vendor HTTP framework's fluent REST client factory implementation (Autodesk.Http.Fluent.Implementation).
using Autodesk.Http.Pipeline;

namespace Autodesk.Http.Fluent.Implementation
{
    /// <summary>
    /// Creates fluent clients; the client type arguments name the caller only.
    /// </summary>
    public class FluentRestClientFactory : IFluentRestClientFactory
    {
        public IFluentRestClient Create(IRestClientPipelineBuilder builder, RestClientOptions options)
            => new FluentRestClient(builder, options);

        public IFluentRestClient Create<TClient, TInterface>(IRestClientPipelineBuilder builder, RestClientOptions options)
            where TClient : TInterface
            => new FluentRestClient(builder, options);
    }
}

/*
 * CreateBare overrides the OAuth2 client factory base. It has the fluent REST client factory build
 * a REST client from the given pipeline builder and options, then wraps that REST client in a
 * ParametersClient.
 */
using Autodesk.Extensions;
using Autodesk.Http;
using Autodesk.Http.DevPortal;
using Autodesk.Http.Fluent;
using Autodesk.Http.Pipeline;

namespace ParametersServiceDB.Parameters
{
    public class ParametersClientFactory : OAuth2ClientFactoryBase<IParametersClient>, IParametersClientFactory
    {
        private readonly IFluentRestClientFactory _fluentRestClientFactory;

        public ParametersClientFactory(IFluentRestClientFactory fluentRestClientFactory, IServiceProvider serviceProvider)
            : base(serviceProvider, false)
        {
            // A null REST client factory is rejected at construction, not when the first client is
            // built.
            Check.IsNotNull(fluentRestClientFactory, nameof(fluentRestClientFactory));
            _fluentRestClientFactory = fluentRestClientFactory;
        }

        public override IParametersClient CreateBare(RestClientOptions options, IRestClientPipelineBuilder builder) =>
            new ParametersClient(_fluentRestClientFactory.Create<ParametersClient, IParametersClient>(builder, options));
    }
}

/*
 * CreateBare overrides the OAuth2 client factory base. It has the fluent REST client factory build
 * a REST client from the given pipeline builder and options, then wraps that REST client in an
 * AdministrationClient.
 */
using Autodesk.Extensions;
using Autodesk.Http;
using Autodesk.Http.DevPortal;
using Autodesk.Http.Fluent;
using Autodesk.Http.Pipeline;

namespace ParametersServiceDB.Administration
{
    public class AdministrationClientFactory : OAuth2ClientFactoryBase<IAdministrationClient>, IAdministrationClientFactory
    {
        private readonly IFluentRestClientFactory _fluentRestClientFactory;

        public AdministrationClientFactory(IFluentRestClientFactory fluentRestClientFactory, IServiceProvider serviceProvider)
            : base(serviceProvider, false)
        {
            // A null REST client factory is rejected here, at construction, rather than later when
            // the first client is built.
            Check.IsNotNull(fluentRestClientFactory, nameof(fluentRestClientFactory));
            _fluentRestClientFactory = fluentRestClientFactory;
        }

        public override IAdministrationClient CreateBare(RestClientOptions options, IRestClientPipelineBuilder builder) =>
            new AdministrationClient(_fluentRestClientFactory.Create<AdministrationClient, IAdministrationClient>(builder, options));
    }
}

/*
 * Creates bare ScenarioClient instances for the OAuth2 client factory base: CreateBare builds a
 * fluent REST client from the given pipeline builder and options.
 */
using System;
using Autodesk.Http;
using Autodesk.Http.DevPortal;
using Autodesk.Http.Fluent;
using Autodesk.Http.Pipeline;

namespace Autodesk.ScenarioClient
{
    public class ScenarioClientFactory : OAuth2ClientFactoryBase<IScenarioClient>, IScenarioClientFactory
    {
        private readonly IFluentRestClientFactory _fluentRestClientFactory;

        public ScenarioClientFactory(IServiceProvider services, IFluentRestClientFactory fluentRestClientFactory) : base(services, false)
        {
            _fluentRestClientFactory = fluentRestClientFactory;
        }

        public override IScenarioClient CreateBare(RestClientOptions options, IRestClientPipelineBuilder builder)
        {
            // The new ScenarioClient owns the fluent client and disposes it along with itself.
            return new ScenarioClient(_fluentRestClientFactory.Create(builder, options));
        }
    }
}

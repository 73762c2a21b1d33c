// Stand-in for the vendor HTTP framework: OAuth2ClientFactoryBase<T>, base of client factories; builds clients with defaults.
using System;
using Autodesk.Http;
using Autodesk.Http.Pipeline;

namespace Autodesk.Http.DevPortal
{
    public abstract class OAuth2ClientFactoryBase<T> : IOAuth2ClientFactoryPattern<T>
    {
        protected OAuth2ClientFactoryBase(IServiceProvider serviceProvider, bool reflectedClient)
        {
            ServiceProvider = serviceProvider;
            ReflectedClient = reflectedClient;
        }

        protected IServiceProvider ServiceProvider { get; }

        /// <summary>What the derived factory passed: true for factories of reflected clients.</summary>
        protected bool ReflectedClient { get; }

        public abstract T CreateBare(RestClientOptions options, IRestClientPipelineBuilder builder);

        /// <summary>A client with the defaults' retry, circuit breaker and (oauth2) OAuth2 pipeline changes.</summary>
        public T CreateDefault(ClientDefaultsOptions defaults, bool oauth2 = true) =>
            CreateBare(defaults.RestClientOptions, ClientDefaultsPipeline.CreateBuilder(defaults, ServiceProvider, oauth2));
    }
}

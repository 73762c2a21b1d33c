/*
 * Creates IManagementClient instances for the OAuth2 client factory base. The constructor turns
 * the injected settings provider into one JsonSerializerSettings object kept for the factory's
 * lifetime; CreateBare builds a reflected REST client from the given pipeline and options and
 * wraps it in a ManagementClient.
 */
using System;
using Autodesk.Extensions;
using Autodesk.Extensions.Json.Serialization;
using Autodesk.Http.DevPortal;
using Autodesk.Http.Pipeline;
using Autodesk.Http.Reflection;
using Autodesk.Http;
using Newtonsoft.Json;

namespace Autodesk.Management.Client
{
    public class ManagementClientFactory : OAuth2ClientFactoryBase<IManagementClient>, IManagementClientFactory
    {
        private readonly JsonSerializerSettings _serialization;
        private readonly IReflectedRestClientFactory _reflectedRestClientFactory;

        public ManagementClientFactory(IServiceProvider serviceProvider, IReflectedRestClientFactory reflectedRestClientFactory, IJsonSerializationSettingsProvider serialization)
            : base(serviceProvider, true)
        {
            Check.IsNotNull(serialization, nameof(serialization));
            Check.IsNotNull(reflectedRestClientFactory, nameof(reflectedRestClientFactory));
            _reflectedRestClientFactory = reflectedRestClientFactory;
            _serialization = serialization.CreateSerializerSettings();
        }

        public override IManagementClient CreateBare(RestClientOptions options, IRestClientPipelineBuilder builder)
        {
            // The marshallers are passed as delegates, so each one created shares the single
            // settings object for request and response JSON.
            var reflectedClient = _reflectedRestClientFactory.Create(builder, options,
                 () => new ReflectedJsonRequestMarshaller(_serialization),
                 () => new ReflectedJsonResponseMarshaller(_serialization));

            return new ManagementClient(reflectedClient);
        }
    }
}

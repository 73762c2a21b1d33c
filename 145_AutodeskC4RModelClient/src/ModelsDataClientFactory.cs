/*
 * Builds ModelsDataClient instances on top of the OAuth2 client factory base. The constructor
 * passes both dependencies through Check.IsNotNull and turns the settings provider into one
 * JsonSerializerSettings object. CreateBare hands the given builder and options, plus JSON
 * marshaller factories sharing those settings, to the reflected client factory. It then wraps the
 * result in a ModelsDataClient, which owns and disposes it.
 */
using System;
using Autodesk.Extensions;
using Autodesk.Extensions.Json.Serialization;
using Autodesk.Http;
using Autodesk.Http.DevPortal;
using Autodesk.Http.Pipeline;
using Autodesk.Http.Reflection;
using Newtonsoft.Json;

namespace Autodesk.C4R.Model.Client
{
   public class ModelsDataClientFactory : OAuth2ClientFactoryBase<IModelsDataClient>, IModelsDataClientFactory
   {
      private readonly JsonSerializerSettings _serialization;
      private readonly IReflectedRestClientFactory _reflectedRestClientFactory;

      public ModelsDataClientFactory(IServiceProvider serviceProvider, IReflectedRestClientFactory reflectedRestClientFactory, IJsonSerializationSettingsProvider serialization) : base(serviceProvider, true)
      {
         Check.IsNotNull(serialization, nameof(serialization));
         Check.IsNotNull(reflectedRestClientFactory, nameof(reflectedRestClientFactory));
         _reflectedRestClientFactory = reflectedRestClientFactory;
         // Computed once here rather than on each CreateBare call.
         _serialization = serialization.CreateSerializerSettings();
      }

      public override IModelsDataClient CreateBare(RestClientOptions options, IRestClientPipelineBuilder builder)
      {
         var reflectedRestClient = _reflectedRestClientFactory.Create(builder, options, () => new ReflectedJsonRequestMarshaller(_serialization), () => new ReflectedJsonResponseMarshaller(_serialization));
         return new ModelsDataClient(reflectedRestClient);
      }
   }
}

/*
 * Builds ModelDataClient instances on top of the OAuth2 client factory base. The constructor turns
 * the settings provider into one JsonSerializerSettings object. CreateBare wires that same object
 * into both the request and response marshallers of each reflected client it creates, then wraps
 * the client in a ModelDataClient, which owns and disposes it.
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
   public class ModelDataClientFactory : OAuth2ClientFactoryBase<IModelDataClient>, IModelDataClientFactory
   {
      private readonly JsonSerializerSettings _serialization;
      private readonly IReflectedRestClientFactory _reflectedRestClientFactory;

      public ModelDataClientFactory(IServiceProvider serviceProvider, IReflectedRestClientFactory reflectedRestClientFactory, IJsonSerializationSettingsProvider serialization) : base(serviceProvider, true)
      {
         Check.IsNotNull(serialization, nameof(serialization));
         Check.IsNotNull(reflectedRestClientFactory, nameof(reflectedRestClientFactory));
         _reflectedRestClientFactory = reflectedRestClientFactory;
         // Created once here and shared by all clients this factory builds.
         _serialization = serialization.CreateSerializerSettings();
      }

      public override IModelDataClient CreateBare(RestClientOptions options, IRestClientPipelineBuilder builder)
      {
         var reflectedRestClient = _reflectedRestClientFactory.Create(builder, options, () => new ReflectedJsonRequestMarshaller(_serialization), () => new ReflectedJsonResponseMarshaller(_serialization));
         return new ModelDataClient(reflectedRestClient);
      }
   }
}

/*
 * Builds ModelPermissionClient instances on top of the OAuth2 client factory base, in the same way
 * as the other two factories here. Serializer settings are created once from the provider in the
 * constructor. CreateBare passes them to JSON request and response marshallers for each reflected
 * client and wraps that client in a ModelPermissionClient, which disposes it.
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
   public class ModelPermissionClientFactory : OAuth2ClientFactoryBase<IModelPermissionClient>, IModelPermissionClientFactory
   {
      private readonly JsonSerializerSettings _serialization;
      private readonly IReflectedRestClientFactory _reflectedRestClientFactory;

      public ModelPermissionClientFactory(IServiceProvider serviceProvider, IReflectedRestClientFactory reflectedRestClientFactory, IJsonSerializationSettingsProvider serialization) : base(serviceProvider, true)
      {
         Check.IsNotNull(serialization, nameof(serialization));
         Check.IsNotNull(reflectedRestClientFactory, nameof(reflectedRestClientFactory));
         _reflectedRestClientFactory = reflectedRestClientFactory;
         _serialization = serialization.CreateSerializerSettings();
      }

      public override IModelPermissionClient CreateBare(RestClientOptions options, IRestClientPipelineBuilder builder)
      {
         // Both lambdas capture the shared settings, so every marshaller they create serializes
         // alike.
         var reflectedRestClient = _reflectedRestClientFactory.Create(builder, options, () => new ReflectedJsonRequestMarshaller(_serialization), () => new ReflectedJsonResponseMarshaller(_serialization));
         return new ModelPermissionClient(reflectedRestClient);
      }
   }
}

using System;
using Autodesk.C4R.Model.Client.DataContracts.SyncQueue;
using Autodesk.Extensions;
using Autodesk.Extensions.Json.Serialization;
using Autodesk.Http;
using Autodesk.Http.DevPortal;
using Autodesk.Http.Pipeline;
using Autodesk.Http.Reflection;
using Newtonsoft.Json;

namespace Autodesk.C4R.Model.Client
{
  /// <summary>
  /// Adds no members; it gives the OAuth2 factory pattern for sync-queue clients its own type to
  /// register.
  /// </summary>
  public interface ISyncQueueClientFactory : IOAuth2ClientFactoryPattern<ISyncQueueClient>
  {
  }

  /// <summary>
  /// This class manages instances of ISyncQueueClient and builds the clients on demand
  /// </summary>
  public class SyncQueueClientFactory : OAuth2ClientFactoryBase<ISyncQueueClient>, ISyncQueueClientFactory
  {
    private readonly JsonSerializerSettings _serialization;
    private readonly IReflectedRestClientFactory _reflectedRestClientFactory;

    public SyncQueueClientFactory(IServiceProvider serviceProvider, IReflectedRestClientFactory reflectedRestClientFactory, IJsonSerializationSettingsProvider serialization)
      : base(serviceProvider, true)
    {
      Check.IsNotNull(serialization, nameof(serialization));
      Check.IsNotNull(reflectedRestClientFactory, nameof(reflectedRestClientFactory));

      _reflectedRestClientFactory = reflectedRestClientFactory;
      // The settings are created once here and shared by every marshaller of every client this
      // factory builds.
      _serialization = serialization.CreateSerializerSettings();
    }

    public override ISyncQueueClient CreateBare(RestClientOptions options, IRestClientPipelineBuilder builder)
    {
      // The marshallers are passed as factory delegates, and each call makes a new marshaller over
      // the shared settings.
      IReflectedRestClient bareClient = _reflectedRestClientFactory.Create(
          builder,
          options,
          () => new ReflectedJsonRequestMarshaller(_serialization),
          () => new ReflectedJsonResponseMarshaller(_serialization)
          );

      return new SyncQueueClient(bareClient);
    }
  }
}

/*
 * Keeps one client of type T per region string, built on the first request and reused afterwards.
 * Building a client creates a fresh ServiceCollection and fills RestClientOptions with the host
 * from the derived class's GetHostUri and a new AutodeskNetOAuth2Signer. The derived AddClient
 * then registers the client, and T is resolved from the built provider.
 */
using System.Collections.Concurrent;
using Autodesk.Http;
using Autodesk.Revit.CloudWorksharing.Shared;
using Microsoft.Extensions.DependencyInjection;

namespace Autodesk.Revit.CloudWorksharing.Clients.Shared
{
    /// <summary>
    /// Abstract class whose derived types provide clients for a specific service.
    /// </summary>
    public abstract class CloudWorksharingClientProviderBase<T> : ICloudWorksharingClientProvider<T>
    {
        private readonly object _lockObject = new object();
        private readonly ConcurrentDictionary<string, T> _clients = new ConcurrentDictionary<string, T>();

        protected abstract UriFragment GetHostUri(string region);

        protected abstract void AddClient(ServiceCollection sc, RestClientOptions options);

        /// <inheritdoc />
        public T GetClient(string region)
        {
            // This is double-checked creation. The lock-free check serves regions that are already
            // cached, and the second check under the lock means racing threads for a new region
            // build only one client. Keys compare case-sensitively, so "a" and "A" get separate
            // clients.
            if (!_clients.ContainsKey(region))
            {
                lock (_lockObject)
                {
                    if (!_clients.ContainsKey(region))
                    {
                        _clients[region] = CreateClient(region);
                    }
                }
            }
            return _clients[region];
        }

        protected T CreateClient(string region)
        {
            var sc = new ServiceCollection();
            RestClientOptions options = GetClientOptions(region);
            AddClient(sc, options);
            var provider = sc.BuildServiceProvider();
            // Each region gets its own container, so clients for different regions share no
            // DI-created instances.
            return provider.GetService<T>();
        }

        protected RestClientOptions GetClientOptions(string region)
        {
            var restClientUriFragment = GetHostUri(region);
            var options = new RestClientOptions
            {
                Host = restClientUriFragment,
                Authorization = new AuthorizationOptions
                {
                    SignerType = RequestSignerType.Custom,
                    CustomSigner = new AutodeskNetOAuth2Signer()
                }
            };
            return options;
        }
    }
}

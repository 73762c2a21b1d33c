// Stand-in for the desktop sync service's client proxies: the information service proxy.
using System;
using System.ServiceModel;

namespace ValvaVel.API.InformationServiceProxies
{
    /// <summary>The information service is not part of this build: Discover fails as with no listener.</summary>
    public sealed class ValvaVelInformationServiceClient : IDisposable
    {
        public static ValvaVelInformationServiceClient CreateInstance() => new ValvaVelInformationServiceClient();

        public ValvaVelServiceInformation Discover() => throw new EndpointNotFoundException("There was no endpoint listening for the desktop sync information service.");

        public void Dispose()
        {
        }
    }
}

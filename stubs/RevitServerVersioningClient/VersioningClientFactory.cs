// Stand-in for the older versioning server's client: VersioningClientFactory; no server is reachable here, so its clients' requests fail.
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Autodesk.RevitServer.Versioning.Client.ObjectModel;

namespace Autodesk.RevitServer.Versioning.Client
{
    public class VersioningClientFactory
    {
        public IVersioningClient CreateVersioningClient() => new UnreachableVersioningClient();

        private sealed class UnreachableVersioningClient : IVersioningClient
        {
            public Task<ModelVersionPublishResult> PublishModelLatestVersionAsync(Guid projectId, Guid modelId, Func<string, string, string> signer) => Fail();

            public Task<ModelVersionPublishResult> GetSpecificPublishedModelVersionInfo(Guid projectId, Guid modelId, int version, Func<string, string, string> signer) => Fail();

            private static Task<ModelVersionPublishResult> Fail() =>
                Task.FromException<ModelVersionPublishResult>(new HttpRequestException("No versioning server can be reached."));
        }
    }
}

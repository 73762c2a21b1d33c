// Stand-in for the older model-management server's client: ManagementClientFactory; no server is reachable here, so its clients' requests fail.
using System.Net.Http;
using System.Threading.Tasks;
using Autodesk.Bcg.Net.Http;
using Autodesk.RevitServer.Management.Client.ObjectModel;

namespace Autodesk.RevitServer.Management.Client
{
    public class ManagementClientFactory
    {
        /// <summary>Signs every request the clients send.</summary>
        public static SignRequestMethod SignRequest { get; set; }

        public IModelClient CreateModelClient() => new UnreachableModelClient();

        private sealed class UnreachableModelClient : IModelClient
        {
            public Task<Model> Get(ModelRequest request) =>
                Task.FromException<Model>(new HttpRequestException("No model-management server can be reached."));
        }
    }
}

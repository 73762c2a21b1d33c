// Stand-in for the older versioning server's client: IVersioningClient; each call takes the signer (URL, HTTP method) → authorization.
using System;
using System.Threading.Tasks;
using Autodesk.RevitServer.Versioning.Client.ObjectModel;

namespace Autodesk.RevitServer.Versioning.Client
{
    public interface IVersioningClient
    {
        Task<ModelVersionPublishResult> PublishModelLatestVersionAsync(Guid projectId, Guid modelId, Func<string, string, string> signer);

        Task<ModelVersionPublishResult> GetSpecificPublishedModelVersionInfo(Guid projectId, Guid modelId, int version, Func<string, string, string> signer);
    }
}

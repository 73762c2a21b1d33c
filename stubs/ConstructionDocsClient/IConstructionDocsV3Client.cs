// Stand-in for the vendor's generated documents (v3) client: IConstructionDocsV3Client, the storage call made by the add-in.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.ConstructionDocsV3.Generated.Client
{
    public interface IConstructionDocsV3Client
    {
        /// <summary>POST projects/{projectId}/storage: reserves an object for a file and answers its storage URN.</summary>
        Task<StorageResponse> CreateStorageAsync(Guid projectId, CreateStorageRequest body, CancellationToken cancellationToken);
    }
}

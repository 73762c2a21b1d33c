// Stand-in for the vendor's generated coordination app (v1) client: ICoordinationAppClientV1, the calls made by the add-in.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Nucleus.CoordinationApp.Entities.V1;

namespace Autodesk.Nucleus.CoordinationApp.Client.V1
{
    public interface ICoordinationAppClientV1
    {
        /// <summary>POST v1/projects/{projectId}/issues/2d/positions.</summary>
        Task<Acc2dIssuesPositionsResponse> Get2DIssuesPosition(Guid projectId, IEnumerable<Acc2dIssueItem> issues, CancellationToken cancellationToken);

        /// <summary>GET v1/projects/{projectId}/viewables/2d?versionUrn=&amp;viewableId=.</summary>
        Task<TwoDimensionalViewableResponse> GetTwoDimensionalViewableTransforms(Guid projectId, string versionUrn, string viewableId, CancellationToken cancellationToken);

        /// <summary>POST v1/projects/{projectId}/versions/viewables: the viewables of each version.</summary>
        Task<TipBubbleMetadataResponse> GetTipBubbleMetadata(Guid projectId, IEnumerable<string> versionUrns, CancellationToken cancellationToken);
    }
}

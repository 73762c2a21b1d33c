// Stand-in for the vendor's generated coordination app (v1) client: CoordinationAppClientV1, over the typed HttpClient.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Nucleus.CoordinationApp.Entities.V1;

namespace Autodesk.Nucleus.CoordinationApp.Client.V1
{
    public class CoordinationAppClientV1 : ICoordinationAppClientV1
    {
        private readonly HttpClient _httpClient;

        public CoordinationAppClientV1(HttpClient httpClient)
        {
            _httpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
        }

        public Task<Acc2dIssuesPositionsResponse> Get2DIssuesPosition(Guid projectId, IEnumerable<Acc2dIssueItem> issues, CancellationToken cancellationToken)
            => JsonSender.SendAsync<Acc2dIssuesPositionsResponse>(_httpClient, HttpMethod.Post, $"v1/projects/{projectId}/issues/2d/positions",
                new Acc2dIssuesPositionsRequest { Issues = issues.ToArray() }, null, cancellationToken);

        public Task<TwoDimensionalViewableResponse> GetTwoDimensionalViewableTransforms(Guid projectId, string versionUrn, string viewableId, CancellationToken cancellationToken)
            => JsonSender.SendAsync<TwoDimensionalViewableResponse>(_httpClient, HttpMethod.Get,
                $"v1/projects/{projectId}/viewables/2d?versionUrn={Uri.EscapeDataString(versionUrn)}&viewableId={Uri.EscapeDataString(viewableId)}", null, null, cancellationToken);

        public Task<TipBubbleMetadataResponse> GetTipBubbleMetadata(Guid projectId, IEnumerable<string> versionUrns, CancellationToken cancellationToken)
            => JsonSender.SendAsync<TipBubbleMetadataResponse>(_httpClient, HttpMethod.Post, $"v1/projects/{projectId}/versions/viewables",
                new TipBubbleMetadataRequest { VersionUrns = versionUrns.ToArray() }, null, cancellationToken);
    }
}

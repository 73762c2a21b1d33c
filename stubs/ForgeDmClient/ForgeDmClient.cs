// Stand-in for the vendor's data-management client: ForgeDmClient, JSON:API calls through the vendor HTTP pipeline, signed with the desktop token.
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Forge.Dm.Client.Entities.Requests;
using Autodesk.Forge.Dm.Client.Entities.Responses;
using Autodesk.Http;
using Autodesk.Http.JsonApi;
using Autodesk.Http.Pipeline;
using Autodesk.JsonApi;
using Newtonsoft.Json.Linq;

namespace Autodesk.Forge.Dm.Client
{
    public class ForgeDmClient : IForgeDmClient, IDisposable
    {
        private readonly IRestClientPipeline _pipeline;

        public ForgeDmClient(ForgeDmThreeLeggedOptions options, IServiceProvider serviceProvider)
        {
            var restOptions = options.RestClientOptions;
            restOptions.Authorization = new AuthorizationOptions { SignerType = RequestSignerType.Custom, CustomSigner = new DesktopTokenSigner(options) };
            var builder = new RestClientPipelineBuilder();
            restOptions.ApplyTo(builder, serviceProvider);
            _pipeline = builder.Build(restOptions);
            foreach (var configure in restOptions.PipelinePostBuildConfigurator)
                configure(_pipeline, serviceProvider);
        }

        public async Task<GetHubResponse> GetHubAsync(string hubId, CancellationToken cancellationToken)
        {
            var resource = (await SendAsync(HttpMethod.Get, $"project/v1/hubs/{Uri.EscapeDataString(hubId)}", null, "GetHub", cancellationToken).ConfigureAwait(false)).System;
            return new GetHubResponse { ResourceId = resource.Id, Attributes = resource.Attributes.ToObject<HubAttributes>() };
        }

        public async Task<GetItemResponse> GetItemAsync(string hubId, string projectId, string itemId, CancellationToken cancellationToken)
        {
            var response = await SendAsync(HttpMethod.Get, $"data/v1/projects/{Uri.EscapeDataString(projectId)}/items/{Uri.EscapeDataString(itemId)}?includePathInProject=true", null, "GetItem", cancellationToken).ConfigureAwait(false);
            var resource = response.System;
            var tipId = resource.Relationships.TryGetValue("tip", out var tip) ? tip.Data?.FirstOrDefault()?.Id : null;
            var tipVersion = (response.Json["included"] as JArray)?.OfType<JObject>().FirstOrDefault(v => (string)v["id"] == tipId);
            return new GetItemResponse
            {
                ResourceId = resource.Id,
                DisplayName = (string)resource.Attributes["displayName"],
                PathInProject = (string)resource.Attributes["pathInProject"],
                ParentFolderId = resource.Relationships.TryGetValue("parent", out var parent) ? parent.Data?.FirstOrDefault()?.Id : null,
                TipVersionId = tipId,
                TipVersionNumber = (string)tipVersion?["attributes"]?["versionNumber"]
            };
        }

        public Task<JsonApiResponse> ExecuteCommand(CommandRequest request, CancellationToken cancellationToken)
            => SendAsync(HttpMethod.Post, $"data/v1/projects/{Uri.EscapeDataString(request.Project)}/commands", JsonApiConvert.Write(request.Document), "ExecuteCommand", cancellationToken);

        private async Task<JsonApiResponse> SendAsync(HttpMethod method, string path, JObject body, string name, CancellationToken cancellationToken)
        {
            using var request = new HttpRequestMessage(method, new Uri(path, UriKind.Relative));
            if (body != null)
                request.Content = new StringContent(body.ToString(), Encoding.UTF8, "application/vnd.api+json");
            var context = await _pipeline.SendAsync(request, cancellationToken).ConfigureAwait(false);
            context.RequestContext.RequestName = name;
            var response = context.ResponseContext.HttpResponse;
            var text = await response.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
            if (!response.IsSuccessStatusCode)
                throw new HttpResponseException(response, $"{name} failed with {(int)response.StatusCode}: {text}");
            return new JsonApiResponse(JObject.Parse(text));
        }

        public void Dispose()
        {
            foreach (var teardown in _pipeline.Options.PipelineTeardownConfigurator)
                teardown(_pipeline);
            _pipeline.Dispose();
        }

        private sealed class DesktopTokenSigner : IRestRequestSigner
        {
            private readonly ForgeDmThreeLeggedOptions _options;

            public DesktopTokenSigner(ForgeDmThreeLeggedOptions options) => _options = options;

            public async Task SignAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                var token = await _options.DesktopTokenProvider(cancellationToken).ConfigureAwait(false);
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            }

            public Task<bool> RefreshAsync(CancellationToken cancellationToken)
            {
                if (_options.DesktopTokenInvalidate == null)
                    return Task.FromResult(false);
                _options.DesktopTokenInvalidate();
                return Task.FromResult(true);
            }
        }
    }
}

/*
 * Checks the model service clients end to end against TestServer. Each test queues answers,
 * resolves one client from the default registration, makes one call, then inspects the recorded
 * request (method, raw URL, headers, body) and the parsed response. TestSigner signs every
 * request, so each carries its fixed bearer token.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.C4R.Model.Client;
using Autodesk.C4R.Model.Client.DataContracts;
using Autodesk.C4R.Model.Client.DataContracts.SyncQueue;
using Microsoft.Extensions.DependencyInjection;
using VendorClients.Tests;
using Xunit;

namespace Autodesk.C4R.Model.Client.Tests
{
    public class ModelClientTests
    {
        static readonly Guid Project = Guid.Parse("11111111-1111-1111-1111-111111111111");
        static readonly Guid ModelId = Guid.Parse("22222222-2222-2222-2222-222222222222");

        /// <summary>
        /// Each call builds a fresh container, so no client or options are shared between tests.
        /// retries defaults to 0, so a failing answer is seen once; only the sync queue test raises
        /// it.
        /// </summary>
        static T Client<T>(TestServer server, int retries = 0)
        {
            var services = new ServiceCollection();
            services.Configure<ModelOptions>(o => { o.RestClientOptions = TestSigner.Options(server.Port); o.Retries = retries; });
            services.AddModelDefault();
            return services.BuildServiceProvider().GetRequiredService<T>();
        }

        [Fact]
        public async Task PermissionClientSendsRouteQueryAndModelHeaders()
        {
            using var server = new TestServer().Answer(200, "{\"users\":[{\"id\":\"u1\"}],\"hasMoreItems\":false,\"latestOeElementId\":42}", "ETag: \"e1\"");
            var client = Client<IModelPermissionClient>(server);

            var response = await client.GetAllPermissionsAsync(new GetAllPermissionsRequest
            {
                ProjectGuid = Project, ModelGuid = ModelId, LocalModelVersion = 7, LocalMachineName = "pc1", RetryOnContention = true
            }, CancellationToken.None);

            var request = server.Requests.Single();
            Assert.Equal("GET", request.Method);
            // The query carries baseVersionForAeSnapshots=0 and baseOeElementId=-1 though the
            // request never sets them, so these are defaults; retryOnContention comes from the
            // request, written in lower case.
            Assert.Equal($"/ModelService2015/api/projects/{Project}/models/{ModelId}/permissions?baseVersionForAeSnapshots=0&baseOeElementId=-1&retryOnContention=true", request.Url);
            // Local model version and machine name travel as headers, not in the query.
            Assert.Equal("7", request.Headers["x-ads-rvt-localModelVersion"]);
            Assert.Equal("pc1", request.Headers["x-ads-rvt-localMachineName"]);
            Assert.Equal("Bearer test-token", request.Headers["Authorization"]);
            Assert.True(response.IsSuccessStatusCode);
            Assert.Equal(42, response.LatestOeElementId);
            // Response headers stay readable on the response, the ETag with its quotes.
            Assert.Equal("\"e1\"", response.Headers["ETag"]);
        }

        [Fact]
        public async Task ModelsClientSendsMarshalTargetAsBodyAndReadsItBack()
        {
            using var server = new TestServer().Answer(200, $"{{\"id\":\"{ModelId}\",\"name\":\"Renamed\",\"latestVersion\":4}}");
            var client = Client<IModelsDataClient>(server);

            var response = await client.UpdateModelAsync(new UpdateModelRequest { ProjectId = Project, Model = new DataContracts.Model { Id = ModelId, Name = "Renamed" } });

            var request = server.Requests.Single();
            Assert.Equal("PUT", request.Method);
            Assert.Equal($"/ModelService2015/api/projects/{Project}/models/{ModelId}", request.Url);
            // Only the start of the body is fixed: id, then name, camel-cased and in that order;
            // more properties may follow.
            Assert.StartsWith($"{{\"id\":\"{ModelId}\",\"name\":\"Renamed\"", request.Body);
            Assert.Equal("Renamed", response.Model.Name);
            Assert.Equal(4, response.Model.LatestVersion);
        }

        [Fact]
        public async Task ModelsClientQueryLeavesOutNullValuesAndRepeatsListItems()
        {
            using var server = new TestServer().Answer(200, "[]");
            var client = Client<IModelsDataClient>(server);

            await client.GetAllModelsAsync(new GetAllModelsRequest { ProjectId = "p 1", Ids = new[] { "a", "b/c" }, Source = "desktop" });

            // The space in the project id becomes %20 and the slash in an id %2F; each list item
            // repeats as its own ids pair; deletedModels=false appears though never set, and
            // properties left null are absent.
            Assert.Equal("/ModelService2015/api/projects/p%201/models?deletedModels=false&source=desktop&ids=a&ids=b%2Fc", server.Requests.Single().Url);
        }

        [Fact]
        public async Task DataClientErrorBodyBecomesCodeAndMessage()
        {
            // A 409 carrying a JSON error body.
            using var server = new TestServer().Answer(409, "{\"code\":\"ModelLocked\",\"message\":\"The model is being saved.\"}");
            var client = Client<IModelDataClient>(server);

            var response = await client.GetModelStatesAsync(new ModelBasedRequest { ProjectGuid = Project, ModelGuid = ModelId }, CancellationToken.None);

            Assert.Equal($"/ModelService2015/api/projects/{Project}/models/{ModelId}/states", server.Requests.Single().Url);
            // The failure comes back as a response with IsSuccessStatusCode false, with code and
            // message read from the body, rather than as an exception.
            Assert.False(response.IsSuccessStatusCode);
            Assert.Equal("ModelLocked", response.Code);
            Assert.Equal("The model is being saved.", response.Message);
        }

        [Fact]
        public async Task SyncQueueClientRetriesAfterServiceUnavailable()
        {
            // The first answer is 503 with Retry-After 0, so the retry is immediate; the second,
            // being last, would answer any further request too.
            using var server = new TestServer()
                .Answer(503, "", "Retry-After: 0")
                .Answer(200, $"{{\"modelId\":\"{ModelId}\",\"entries\":[{{\"userId\":\"u1\",\"position\":1}}]}}");
            // Two retries allow the single one needed here.
            var client = Client<ISyncQueueClient>(server, retries: 2);

            var response = await client.GetSyncQueueAsync(new GetSyncQueueRequest { ProjectId = "b.p", ModelUrn = "urn:adsk.wipprod:m" }, CancellationToken.None);

            Assert.Equal(2, server.Requests.Count);
            // The sync queue route has its own rcm/v1 prefix; colons in the URN are escaped as %3A
            // while dots stay.
            Assert.Equal("/ModelService2015/rcm/v1/projects/b.p/models/urn%3Aadsk.wipprod%3Am/sync-queue/entries", server.Requests[1].Url);
            Assert.Equal("u1", response.SyncQueue.Entries.Single().UserId);
        }
    }
}

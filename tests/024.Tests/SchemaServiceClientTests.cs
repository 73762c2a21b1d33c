/*
 * Tests the schema service client, built through dependency injection with two-legged OAuth,
 * against a local loopback HTTP server. Client points both the token client and the schema client
 * at the same server URL. The handler passed to the server answers only /v3/ paths and returns
 * null for all others. server.Seen logs the requests, so each test inspects the last call's
 * method, path, body and headers. The tests cover request shaping, prefix handling, renewed
 * handlers and how an error body becomes an exception.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.AECDM.SchemaServiceClient;
using Autodesk.Extensions.Http.ForgeOAuth;
using Autodesk.Extensions.Http.ForgeTwoLegged;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace ForgeClients.Tests
{
    public class SchemaServiceClientTests
    {
        static ISchemaServiceClient Client(LoopbackServer server)
        {
            // The app key, secret and scope are test values. The token client is registered with
            // AddHttpClient so its requests go to the loopback server too.
            var services = new ServiceCollection().AddLogging()
                .AddForgeTwoLeggedHandlerServices(new ForgeTwoLeggedConfig { AccessKey = "app", Secret = "s", Scope = "data:read" });
            services.AddHttpClient<IForgeOAuthClient, ForgeOAuthClient>(c => c.BaseAddress = new Uri(server.Url));
            // "EMEA" is the region that the client sends as a "region" header on schema calls.
            services.AddSchemaServiceClientTwoLegged(c => c.BaseAddress = new Uri(server.Url), "EMEA");
            return services.BuildServiceProvider().GetRequiredService<ISchemaServiceClient>();
        }

        [Fact]
        public async Task ExistenceCheckSendsPrefixedIdsWithTokenAndRegionAndStripsThePrefixFromTheAnswer()
        {
            // The answer lists ids with the "propertySets:" prefix, as the service would return
            // them.
            using var server = new LoopbackServer(r => r.Path.StartsWith("/v3/")
                ? new Answer { Body = "{\"exists\":[\"propertySets:Space\"],\"notFound\":[\"propertySets:Door\"]}" } : null);

            // The ids are passed without a prefix; the client adds it on the way out and removes
            // it on the way back.
            var result = await Client(server).BatchCheckSchemasExistenceAsync(new[] { "Space", "Door" }, CancellationToken.None);

            // Last() picks the schema call, which is the final request recorded.
            var call = server.Seen.Last();
            Assert.Equal("POST /v3/schemas:batch-existence", call.Method + " " + call.Path);
            // Both ids are sent prefixed and in their input order.
            Assert.Equal("{\"typeIds\":[\"propertySets:Space\",\"propertySets:Door\"]}", call.Body);
            Assert.Equal("Bearer token-1", call.Headers["Authorization"]);
            Assert.Equal("EMEA", call.Headers["region"]);
            // The prefix is stripped from the answer, so "propertySets:Space" comes back as
            // "Space".
            Assert.Equal(new[] { "Space" }, result.Exists);
            Assert.Equal(new[] { "Door" }, result.NotFound);
        }

        [Fact]
        public async Task TheClientStillAnswersAfterItsHandlersAreRenewed()
        {
            using var server = new LoopbackServer(r => r.Path.StartsWith("/v3/") ? new Answer { Body = "{\"exists\":[],\"notFound\":[\"propertySets:Door\"]}" } : null);
            var services = new ServiceCollection().AddLogging()
                .AddForgeTwoLeggedHandlerServices(new ForgeTwoLeggedConfig { AccessKey = "app", Secret = "s", Scope = "data:read" });
            services.AddHttpClient<IForgeOAuthClient, ForgeOAuthClient>(c => c.BaseAddress = new Uri(server.Url));
            // The factory renews a client's handlers when their lifetime (two minutes unless set) runs out.
            services.AddSchemaServiceClientTwoLegged(c => c.BaseAddress = new Uri(server.Url), "EMEA").SetHandlerLifetime(TimeSpan.FromSeconds(1));
            // Building the provider once lets both calls share the same HttpClient factory, so the
            // second call runs on renewed handlers rather than on a fresh container.
            var provider = services.BuildServiceProvider();

            await provider.GetRequiredService<ISchemaServiceClient>().BatchCheckSchemasExistenceAsync(new[] { "Door" }, CancellationToken.None);
            // Two seconds exceeds the one-second handler lifetime, so the factory must build new
            // handlers for the next client.
            await Task.Delay(2000);
            // Resolving the client again yields a client from the factory over the renewed handler
            // chain. The region header assert below shows that the region survives renewal.
            var result = await provider.GetRequiredService<ISchemaServiceClient>().BatchCheckSchemasExistenceAsync(new[] { "Door" }, CancellationToken.None);

            Assert.Equal(new[] { "Door" }, result.NotFound);
            Assert.Equal("EMEA", server.Seen.Last().Headers["region"]);
        }

        [Fact]
        public async Task AnErrorBodyBecomesSchemaServiceClientException()
        {
            // Status 400 with a JSON body that the client must surface.
            using var server = new LoopbackServer(r => r.Path.StartsWith("/v3/") ? new Answer { Status = 400, Body = "{\"detail\":\"bad version\"}" } : null);
            var items = new[] { new BatchGetRequestItem { Qualifier = "ifc", Name = "Space", SemanticVersion = "x" } };

            var e = await Assert.ThrowsAsync<SchemaServiceClientException>(() => Client(server).BatchGetSchemasAsync(items, CancellationToken.None));

            // The message is a fixed prefix followed by the raw response body, unchanged.
            Assert.Equal("Error calling batch get schemas: {\"detail\":\"bad version\"}", e.Message);
            // The request is a JSON array with camelCase names. schemaType "propertySets" is added
            // by the client, though the item sets only qualifier, name and version.
            Assert.Equal("[{\"qualifier\":\"ifc\",\"schemaType\":\"propertySets\",\"name\":\"Space\",\"semanticVersion\":\"x\"}]", server.Seen.Last().Body);
        }
    }
}

/*
 * Tests the two-legged token handler. ApiClient registers the handler's services, a typed OAuth
 * client and a named "api" client, all pointed at one loopback server. Requests through "api" pass
 * through the handler, which gets a token from the token endpoint and adds it as a Bearer header.
 * The loopback server records every request it sees, and the tests compare those paths, bodies and
 * Authorization headers in the order they arrived.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Autodesk.Extensions.Http.ForgeOAuth;
using Autodesk.Extensions.Http.ForgeTwoLegged;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace ForgeClients.Tests
{
    public class ForgeTwoLeggedHandlerTests
    {
        static HttpClient ApiClient(LoopbackServer server, ForgeTwoLeggedConfig config)
        {
            var services = new ServiceCollection().AddLogging().AddForgeTwoLeggedHandlerServices(config);
            services.AddHttpClient<IForgeOAuthClient, ForgeOAuthClient>(c => c.BaseAddress = new Uri(server.Url));
            services.AddHttpClient("api", c => c.BaseAddress = new Uri(server.Url)).AddForgeTwoLeggedHandler();
            return services.BuildServiceProvider().GetRequiredService<IHttpClientFactory>().CreateClient("api");
        }

        static bool IsToken(SeenRequest r) => r.Path == "/authentication/v2/token";

        [Fact]
        public async Task RequestsCarryTheTwoLeggedTokenFetchedOnceAndCached()
        {
            // Token requests get a null answer, so the loopback server's own token reply is used;
            // the assertions show it issues token-1.
            using var server = new LoopbackServer(r => IsToken(r) ? null : new Answer { Body = "{}" });
            var client = ApiClient(server, new ForgeTwoLeggedConfig { AccessKey = "app", Secret = "s1", Scope = "data:read" });

            await client.GetAsync("v1/a");
            await client.GetAsync("v1/b");

            var seen = server.Seen.ToArray();
            // The token is fetched once, before the first call, and reused for the second.
            Assert.Equal(new[] { "/authentication/v2/token", "/v1/a", "/v1/b" }, seen.Select(r => r.Path));
            // The form body uses the client credentials grant and URL-encodes the scope, with ":"
            // as %3A.
            Assert.Equal("grant_type=client_credentials&scope=data%3Aread", seen[0].Body);
            Assert.All(seen.Skip(1), r => Assert.Equal("Bearer token-1", r.Headers["Authorization"]));
        }

        [Fact]
        public async Task ARejectedSecretSwitchesToTheFallbackSecret()
        {
            // Credentials go as Basic auth over base64 of "app:old". The server refuses that
            // header with 401 and invalid_credentials, and accepts any other one.
            var rejected = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("app:old"));
            using var server = new LoopbackServer(r =>
                IsToken(r) && r.Headers["Authorization"] == rejected ? new Answer { Status = 401, Body = "{\"error\":\"invalid_credentials\"}" }
                : IsToken(r) ? null : new Answer { Body = "{}" });
            var client = ApiClient(server, new ForgeTwoLeggedConfig { AccessKey = "app", Secret = "old", SecretFallback = "new", Scope = "data:read" });

            var response = await client.GetAsync("v1/a");

            var seen = server.Seen.ToArray();
            Assert.True(response.IsSuccessStatusCode);
            // The handler retries the token request with "app:new", then sends the API call with
            // the token it gets.
            Assert.Equal(new[] { rejected, "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("app:new")), "Bearer token-1" }, seen.Select(r => r.Headers["Authorization"]));
        }
    }
}

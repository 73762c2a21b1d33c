/*
 * Checks that a typed client registered with AddAECDSHttpClient gets a two-legged token, sends
 * trace and baggage headers, and retries after a 503. A loopback server records every request, so
 * the token call and both tries of the probe request can be inspected in order.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Autodesk.AECDM.Http;
using Autodesk.Extensions.Http.ForgeOAuth;
using Autodesk.Extensions.Http.ForgeTwoLegged;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace ForgeClients.Tests
{
    public interface IProbe
    {
        Task<string> GetAsync(string path);
    }

    /// <summary>
    /// Typed client; its HttpClient arrives configured by the registration, with the loopback base
    /// address.
    /// </summary>
    public class Probe : IProbe
    {
        readonly HttpClient _http;

        public Probe(HttpClient http) => _http = http;

        public Task<string> GetAsync(string path) => _http.GetStringAsync(path);
    }

    public class AECDSHttpClientTests
    {
        [Fact]
        public async Task TwoLeggedClientSendsTraceBaggageAndTokenAndRetriesA503AfterItsRetryAfter()
        {
            int calls = 0;
            // Only /v1/thing is answered here: the first call gets 503 with a one-second
            // Retry-After, later ones succeed; any other path yields null.
            using var server = new LoopbackServer(r => r.Path != "/v1/thing" ? null
                : ++calls == 1 ? new Answer { Status = 503, Body = "{}", Headers = { ["Retry-After"] = "1" } }
                : new Answer { Body = "{\"ok\":true}" });
            var workflow = Guid.NewGuid();
            var services = new ServiceCollection().AddLogging()
                .AddForgeTwoLeggedHandlerServices(new ForgeTwoLeggedConfig { AccessKey = "app", Secret = "s", Scope = "data:read" });
            // Pointing the OAuth client at the loopback server makes the token request the first
            // one recorded.
            services.AddHttpClient<IForgeOAuthClient, ForgeOAuthClient>(c => c.BaseAddress = new Uri(server.Url));
            services.AddAECDSHttpClient<IProbe, Probe>(c => c.BaseAddress = new Uri(server.Url), null,
                new HttpHeaderContext { WorkflowName = HttpHeaderWorkflowName.Publish, WorkflowId = () => workflow.ToString(), ClientId = "Revit", Monitor = true }, true);
            var probe = services.BuildServiceProvider().GetRequiredService<IProbe>();

            var watch = Stopwatch.StartNew();
            var body = await probe.GetAsync("v1/thing");

            var seen = server.Seen.ToArray();
            Assert.Equal("{\"ok\":true}", body);
            // A bound a little under the one-second Retry-After leaves room for timer granularity.
            Assert.True(watch.Elapsed >= TimeSpan.FromSeconds(0.9));
            Assert.Equal(new[] { "/authentication/v2/token", "/v1/thing", "/v1/thing" }, seen.Select(r => r.Path));
            Assert.All(seen.Skip(1), r => Assert.Equal("Bearer token-1", r.Headers["Authorization"]));
            // The delegate returns the hyphenated id, but the header is expected to carry it in
            // the 32-digit N format.
            Assert.Equal($"workflow.name=aec.revit.publish,workflow.id={workflow:N},workflow.clientId=Revit,workflow.monitor=true", seen[1].Headers["baggage"]);
            // W3C traceparent: version 00, a 32-hex trace id, a 16-hex parent id, flags 01.
            Assert.Matches("^00-[0-9a-f]{32}-[0-9a-f]{16}-01$", seen[1].Headers["traceparent"]);
            // The retry carries the same traceparent as the first try.
            Assert.Equal(seen[1].Headers["traceparent"], seen[2].Headers["traceparent"]);
        }
    }
}

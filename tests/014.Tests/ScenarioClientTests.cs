/*
 * Runs IScenarioClient against a local TestServer to check request shape, token renewal and error
 * mapping. Client builds the client from DI with options whose token callbacks read and change
 * this instance's fields. xUnit creates a new instance for each test, so _token starts at "tok-1"
 * and _invalidated at zero in every test. Each TestServer answers its queued responses in order
 * and records the requests.
 */
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Autodesk.Http;
using Microsoft.Extensions.DependencyInjection;
using VendorClients.Tests;
using Xunit;

namespace Autodesk.ScenarioClient.Tests
{
    public class ScenarioClientTests
    {
        int _invalidated;
        string _token = "tok-1";

        IScenarioClient Client(TestServer server)
        {
            var services = new ServiceCollection();
            services.Configure<ScenarioThreeLeggedOptions>(opt =>
            {
                // The code's endpoint parsing keeps no port, so the test sets it here.
                opt.RestClientOptions.Host = new UriFragment { Scheme = "http", Host = "127.0.0.1", Port = server.Port, Path = "/scenario/v1" };
                // The provider returns whatever _token holds when asked, so a change made by
                // DesktopTokenInvalidate shows up on the next request.
                opt.DesktopTokenProvider = _ => Task.FromResult(_token);
                opt.DesktopTokenInvalidate = () => { _invalidated++; _token = "tok-2"; };
            });
            services.AddScenarioClientThreeLegged();
            return services.BuildServiceProvider().GetRequiredService<IScenarioClient>();
        }

        [Fact]
        public async Task ScenariosOfRcmPostsSourceFileAndReadsReferences()
        {
            using var server = new TestServer().Answer(200, "{\"urn:f1\":[{\"id\":\"s1\",\"fileUrn\":\"urn:s1\",\"elementGroupId\":\"g1\"}]}");

            var response = await Client(server).GetScenariosOfRCM("EMEA", "p1", "urn:f1");

            var request = server.Requests.Single();
            Assert.Equal("POST", request.Method);
            // The colon in the file URN is percent-encoded as %3A inside the path segment.
            Assert.Equal("/scenario/v1/projects/p1/files/urn%3Af1/sourceReferences", request.Url);
            Assert.Equal("EMEA", request.Headers["x-ads-region"]);
            Assert.Equal("Bearer tok-1", request.Headers["Authorization"]);
            // The source URN goes in the body as an array of one object, and the region is sent
            // only as the x-ads-region header.
            Assert.Equal("[{\"sourceFileUrns\":\"urn:f1\"}]", request.Body);
            var reference = response.Body.References.Single();
            // The response is an object keyed by the source file URN. Each reference's "fileUrn"
            // is read into ScenarioFileUrn.
            Assert.Equal(("s1", "urn:s1", "g1"), (reference.Id, reference.ScenarioFileUrn, reference.ElementGroupId));
        }

        [Fact]
        public async Task UnauthorizedAnswerRenewsTheDesktopTokenOnce()
        {
            // The first answer is 401 and the second is 200, so the client must retry once after
            // renewing the token.
            using var server = new TestServer().Answer(401).Answer(200, "{\"data\":{\"id\":\"m1\"},\"included\":[]}");

            var response = await Client(server).GetRCMModelInfo("p1", "urn:f1");

            Assert.Equal(1, _invalidated);
            // The retry carries "tok-2", which only DesktopTokenInvalidate sets. This proves
            // invalidation ran before the second request.
            Assert.Equal(new[] { "Bearer tok-1", "Bearer tok-2" }, server.Requests.Select(r => r.Headers["Authorization"]));
            // The project id p1 is sent with a "b." prefix.
            Assert.Equal("/scenario/v1/projects/b.p1/items/urn%3Af1", server.Requests[1].Url);
            Assert.Equal("m1", response.Body.Data.Id);
        }

        [Fact]
        public async Task FailedAnswerBecomesScenarioRequestException()
        {
            using var server = new TestServer().Answer(403, "{\"message\":\"no access\"}");

            var error = await Assert.ThrowsAsync<ScenarioRequestException>(() => Client(server).GetHubInfo("hub1"));

            // Only one request is recorded, so a 403 is not retried. The hub id also gets the "b."
            // prefix.
            Assert.Equal("/scenario/v1/hubs/b.hub1", server.Requests.Single().Url);
            // The exception keeps the HTTP response, so callers can read the status code.
            Assert.Equal(HttpStatusCode.Forbidden, error.Response.StatusCode);
        }
    }
}

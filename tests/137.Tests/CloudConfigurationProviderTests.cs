/*
 * Tests the cloud configuration provider, which is started through the add-in and fetched from the
 * extended API. Each test serves a configuration from a local TestServer, with answers queued in
 * order, and points the shared endpoint setting at it. It then asks for regional endpoints. The
 * tests cover a served endpoint and page size, a failed download that returns null, is journaled
 * and reported, and is retried, and an unknown region that does not trigger a second download.
 */
using System.Linq;
using System.Threading.Tasks;
using Autodesk.Revit;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.CloudConfiguration;
using VendorClients.Tests;
using Xunit;

namespace CloudConfiguration.Tests
{
    /// <summary>
    /// The endpoint setting is shared, so tests in this xUnit collection never run in parallel with
    /// each other.
    /// </summary>
    [Collection("ServiceConfigEndpoint")]
    public class CloudConfigurationProviderTests
    {
        static ICloudConfigurationProvider Start(Application application)
        {
            new CloudConfigurationApplication().OnStartup(new ControlledApplication(application));
            application.Initialize();
            return application.GetInternalExtendedApiService<ICloudConfigurationProvider>();
        }

        [Fact]
        public async Task RegisteredProviderReturnsTheRegionsEndpointFromTheServedConfiguration()
        {
            using var server = new TestServer();
            server.Answer(200, ServiceConfig.Json(server.Port));
            ServiceConfig.PointAt(server.Port);
            var provider = Start(new Application());

            var endpoint = await provider.GetServiceEndpointAsync("EMEA", provider.VersioningServiceName);

            // The EMEA versioning endpoint is built on the local server's port, and the provider
            // makes exactly one request before the page size is read.
            Assert.Equal("http://127.0.0.1:" + server.Port + "/emea/versioning/v1/", endpoint.ToUri().ToString());
            Assert.Equal("/155b01e6d2/config.json", server.Requests.Single().Url);
            Assert.Equal(25, await provider.GetModelHistoryPageSizeAsync());
        }

        [Fact]
        public async Task FailedDownloadReturnsNullIsJournaledAndIsTriedAgain()
        {
            using var server = new TestServer();
            // Answers are served in order: 503 for the first request, then the configuration.
            server.Answer(503).Answer(200, ServiceConfig.Json(server.Port));
            ServiceConfig.PointAt(server.Port);
            var application = new Application();
            var provider = Start(application);

            // A failed download returns null and leaves the provider without a configuration. It
            // adds a journal line with the status and sends a report naming the exception and the
            // server URI.
            Assert.Null(await provider.GetServiceEndpointAsync("US", "versioning"));
            Assert.False(provider.HasRevitConfiguration());
            Assert.Contains(application.Journal, line => line.StartsWith("GetServiceEndpointAsync failed") && line.Contains("503"));
            Assert.Contains(RevitCloudConfigADPInfo.Sent, sent => sent.Info.Contains("HttpRequestException") && sent.Uri.Contains(":" + server.Port + "/"));

            // The next call downloads again and succeeds.
            var endpoint = await provider.GetServiceEndpointAsync("US", "versioning");

            Assert.Equal("/versioning/v1", endpoint.Path);
            Assert.True(provider.HasRevitConfiguration());
        }

        [Fact]
        public async Task UnknownRegionGivesNullWithoutDownloadingAgain()
        {
            using var server = new TestServer();
            server.Answer(200, ServiceConfig.Json(server.Port));
            ServiceConfig.PointAt(server.Port);
            var application = new Application();
            var provider = Start(application);

            // An unknown region gives null and a journal line. The US lookup that follows reuses
            // the configuration already downloaded, so the server sees one request.
            Assert.Null(await provider.GetServiceEndpointAsync("APAC", "versioning"));
            Assert.NotNull(await provider.GetServiceEndpointAsync("US", "versioning"));

            Assert.Single(server.Requests);
            Assert.Contains(application.Journal, line => line.Contains("no region 'APAC'"));
        }
    }
}

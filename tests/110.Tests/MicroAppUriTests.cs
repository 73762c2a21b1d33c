/*
 * Checks that a micro app's URI comes from the endpoint the served cloud configuration lists for
 * that app and for the active document's region, with the host's query string added. CloudSession
 * is one fixture shared by every test in MicroAppUriTests. It sets up the served configuration,
 * points ServiceConfig at the local server, and starts the cloud configuration add-in before the
 * application initializes. Each test then opens its own document, which becomes the active one,
 * and asks OuiUriBuilder for the URI. MicroAppPathTests covers only how an app's own path is
 * joined to an endpoint's path.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.CloudConfiguration;
using Autodesk.Revit.UI;
using Autodesk.Revit.WebUI;
using Autodesk.Revit.WebUI.Oui;
using CloudConfiguration.Tests;
using VendorClients.Tests;
using Xunit;

namespace WebUI.Tests
{
    /// <summary>
    /// The session as the host starts it: the cloud configuration add-in serves config.json from
    /// 127.0.0.1, and the UI application has an active document (local or a cloud model in a region).
    /// </summary>
    public sealed class CloudSession : IDisposable
    {
        /// <summary>
        /// Answers every request with the configuration that the constructor sets, and is disposed
        /// together with the fixture.
        /// </summary>
        readonly TestServer Server = new TestServer();
        public readonly UIApplication UIApp;
        readonly string _folder = Directory.CreateTempSubdirectory("webui").FullName;

        public CloudSession()
        {
            // Endpoints are keyed first by micro app id and then by region, and GLOBAL is what a
            // document without a region gets. Some values end in a slash and some do not, which
            // lets the tests show that the base URI keeps the configured text as written.
            string endpoints = "{\"geolocation\":{\"GLOBAL\":\"https://geo.example/app\",\"EMEA\":\"https://geo.eu.example/app/\"}," +
                "\"formaScenario\":{\"GLOBAL\":\"https://scenario.example/\",\"EMEA\":\"https://scenario.eu.example/v2\"}}";
            // The answer is set before the add-in starts, so its first read of config.json already
            // sees these endpoints.
            Server.Answer(200, "{\"Regions\":{},\"Revit\":{\"MicroAppEndpoints\":" + endpoints + "}}");
            // Runs before OnStartup so that the add-in reads from this server's port.
            ServiceConfig.PointAt(Server.Port);
            var application = new Application();
            // The add-in starts on the controlled application before Initialize, in the same order
            // the session summary describes for the host.
            new CloudConfigurationApplication().OnStartup(new ControlledApplication(application));
            application.Initialize();
            UIApp = new UIApplication(application);
        }

        /// <summary>Opens a model, in the cloud when a region is given, as the active document.</summary>
        public void Open(string cloudRegion)
        {
            // A null region gives a local model with no cloud object. Otherwise fresh project and
            // model GUIDs on every call keep repeated opens in the shared fixture distinct.
            string cloud = cloudRegion == null ? "" :
                $",\"cloud\":{{\"region\":\"{cloudRegion}\",\"projectGuid\":\"{Guid.NewGuid()}\",\"modelGuid\":\"{Guid.NewGuid()}\"}}";
            // A new file name on each call stops tests that share the fixture folder from
            // overwriting one another's models.
            string path = Path.Combine(_folder, Guid.NewGuid() + ".json");
            File.WriteAllText(path, "{\"title\":\"Site\",\"elements\":[]" + cloud + "}");
            // The document opened last is the active one, so this call decides which region the
            // URI builder sees.
            UIApp.OpenAndActivateDocument(path);
        }

        public void Dispose() => Server.Dispose();
    }

    /// <summary>
    /// xUnit never runs tests of the same collection at the same time, so this class cannot overlap
    /// another class that also points ServiceConfig at an endpoint.
    /// </summary>
    [Collection("ServiceConfigEndpoint")]
    public class MicroAppUriTests : IClassFixture<CloudSession>
    {
        readonly CloudSession _session;

        public MicroAppUriTests(CloudSession session) => _session = session;

        [Theory]
        [InlineData("geolocation", null, "https://geo.example/app", "https://geo.example:443/app")]
        [InlineData("geolocation", "EMEA", "https://geo.eu.example/app/", "https://geo.eu.example:443/app/")]
        [InlineData("formaScenario", null, "https://scenario.example/", "https://scenario.example:443/")]
        [InlineData("formaScenario", "EMEA", "https://scenario.eu.example/v2", "https://scenario.eu.example:443/v2")]
        public async Task EachMicroAppGetsItsRegionsEndpointWithTheHostsQuery(string appId, string cloudRegion, string endpoint, string uri)
        {
            _session.Open(cloudRegion);
            var application = _session.UIApp.Application;

            // The tuple returns the full URI first and the configured endpoint second.
            var (fullUri, baseUri) = await new OuiUriBuilder(appId).GetCloudConfiguredUriAsync(application);

            Assert.Equal(endpoint, baseUri);
            // Signed out: the environment is reported as dev.
            Assert.Equal(uri + "?oui_hostId=revit&oui_hostVersion=" + application.VersionBuild +
                "&oui_env=dev&oui_microAppId=" + appId + "&oui_platform=windows&oui_logLevel=none", fullUri);
        }

        [Fact]
        public async Task AppWithNoEndpointInTheRegionGetsNoUri()
        {
            // The configuration has no APAC entry, and the result is null rather than the GLOBAL
            // endpoint, so an unknown region does not fall back to GLOBAL.
            _session.Open("APAC");

            var (fullUri, baseUri) = await new OuiUriBuilder("geolocation").GetCloudConfiguredUriAsync(_session.UIApp.Application);

            Assert.Null(baseUri);
            Assert.Null(fullUri);
        }
    }

    public class MicroAppPathTests
    {
        // A micro app whose path goes after the endpoint's own path.
        sealed class AppPathBuilder : MicroAppEndpointUriBuilder
        {
            /// <summary>
            /// The id given to the base is "app", the same value that GetPath returns.
            /// </summary>
            public AppPathBuilder() : base("app") { }
            protected override string GetPath(Application application) => "app";
            /// <summary>
            /// With a null second argument and OuiHostEnv.None, the expected values contain no
            /// query string at all.
            /// </summary>
            public string Build(string baseUri) => BuildUri(baseUri, null, OuiHostEnv.None);
        }

        [Theory]
        [InlineData("https://host.example", "https://host.example:443/app")]
        [InlineData("https://host.example/api/", "https://host.example:443/api/app")]
        public void TheAppsPathFollowsTheEndpointsPathAfterOneSlash(string endpoint, string uri)
        {
            Assert.Equal(uri, new AppPathBuilder().Build(endpoint));
        }
    }
}

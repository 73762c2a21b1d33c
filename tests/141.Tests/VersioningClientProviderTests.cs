/*
 * Integration tests for the versioning client handed out by the cloud worksharing add-in. Client
 * points the service-config endpoint at a local TestServer, runs both add-ins' startup,
 * initializes the application and asks for the US client. Each test therefore queues the config
 * JSON as the server's first answer, ahead of the answers for API calls. The collection attribute
 * groups tests that rewrite the same app setting.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.C4R.Versioning.Client;
using Autodesk.C4R.Versioning.Client.Requests;
using Autodesk.Revit;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.CloudConfiguration;
using Autodesk.Revit.CloudWorksharing.Clients;
using Autodesk.Revit.CloudWorksharing.Shared;
using CloudConfiguration.Tests;
using VendorClients.Tests;
using Xunit;

namespace CloudWorksharing.Clients.Tests
{
    [Collection("ServiceConfigEndpoint")]
    public class VersioningClientProviderTests
    {
        static readonly Guid Project = Guid.Parse("11111111-1111-1111-1111-111111111111");
        static readonly Guid Model = Guid.Parse("22222222-2222-2222-2222-222222222222");

        static IVersioningClient Client(TestServer server)
        {
            ServiceConfig.PointAt(server.Port);
            var application = new Application();
            new CloudConfigurationApplication().OnStartup(new ControlledApplication(application));
            new CloudWorksharingClientsApplication().OnStartup(new ControlledApplication(application));
            application.Initialize();
            return application.GetInternalExtendedApiService<ICloudWorksharingClientProvider<IVersioningClient>>().GetClient("US");
        }

        [Fact]
        public async Task ProvidedClientReachesTheRegionsVersioningServerSignedAndAnnounced()
        {
            using var server = new TestServer();
            server.Answer(200, ServiceConfig.Json(server.Port)).Answer(202, $"{{\"ModelGuid\":\"{Model}\",\"Version\":5,\"JobId\":\"job-1\"}}");
            // Signing in gives the client a bearer token to send, and SignOut in finally keeps
            // that shared state out of the signed-out test.
            AdWebServicesBase.GetInstance().SignIn("someone", TimeSpan.FromMinutes(5));
            try
            {
                var response = await Client(server).PublishModelLatestVersion(
                    new PublishModelLatestVersionRequest { ProjectId = Project, ModelId = Model, RequestId = "r-1" }, CancellationToken.None);

                var request = server.Requests.Last();
                // The path starts with the US versioning Path from the config JSON, followed by
                // project, model and the latest public version.
                Assert.Equal($"/versioning/v1/projects/{Project}/models/{Model}/versions/latest/public", request.Url);
                Assert.Equal("Bearer " + AdWebServicesBase.GetInstance().GetOAuth2AccessToken(), request.Headers["Authorization"]);
                // The User-Agent must be one token, a slash, then digits and dots.
                Assert.Matches("^[^ ]+/[0-9.]+$", request.Headers["User-Agent"]);
                Assert.Equal(HttpStatusCode.Accepted, response.StatusCode);
                Assert.Equal(5, response.Body.Version);
            }
            finally
            {
                AdWebServicesBase.GetInstance().SignOut();
            }
        }

        [Fact]
        public async Task SignedOutRequestIsNotSentAndFailsAsUnauthenticated()
        {
            using var server = new TestServer();
            server.Answer(200, ServiceConfig.Json(server.Port));
            var client = Client(server);

            var error = await Assert.ThrowsAnyAsync<Exception>(() => client.PublishModelLatestVersion(
                new PublishModelLatestVersionRequest { ProjectId = Project, ModelId = Model }, CancellationToken.None));

            // The error may arrive wrapped, so the innermost exception is checked. The single
            // recorded request is the config fetch, which shows the API call was never sent.
            Assert.IsType<DataStorageClient.Exceptions.UnauthenticatedClientUserException>(error.GetBaseException());
            Assert.Single(server.Requests);
        }
    }
}

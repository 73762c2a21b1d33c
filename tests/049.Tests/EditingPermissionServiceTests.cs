/*
 * Tests the editing-permission service as the host exposes it. A local server first hands out the
 * service configuration and then plays the permissions endpoint. Four DB applications are started
 * against a fresh application, and the service is taken from its extended API. A signed-in session
 * is opened around each call and closed in finally.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Revit;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.CloudConfiguration;
using Autodesk.Revit.CloudWorksharing;
using Autodesk.Revit.CloudWorksharing.Clients;
using Autodesk.Revit.DB;
using CloudConfiguration.Tests;
using VendorClients.Tests;
using Xunit;

namespace CloudWorksharingApi.Tests
{
    /// <summary>
    /// Tests in one xUnit collection never run in parallel with each other, which matters because
    /// ServiceConfig.PointAt changes the configured endpoint.
    /// </summary>
    [Collection("ServiceConfigEndpoint")]
    public class EditingPermissionServiceTests
    {
        /// <summary>Starts the four DB applications as the host does (the internal ones by reflection) and configures the services.</summary>
        static EditingPermissionService Service(TestServer server)
        {
            ServiceConfig.PointAt(server.Port);
            var application = new Application();
            var applications = new IExternalDBApplication[]
            {
                new CloudConfigurationApplication(),
                new CloudWorksharingClientsApplication(),
                (IExternalDBApplication)Activator.CreateInstance(Type.GetType("Autodesk.Revit.ApplicationExtensions.ApplicationExtensionsApplication, Autodesk.Revit.ApplicationExtensions"), true),
                (IExternalDBApplication)Activator.CreateInstance(typeof(EditingPermissionsServiceImplementation).Assembly.GetType("Autodesk.Revit.CloudWorksharing.CloudWorksharingApiApplication"), true),
            };
            foreach (IExternalDBApplication app in applications)
                Assert.Equal(ExternalDBApplicationResult.Succeeded, app.OnStartup(new ControlledApplication(application)));
            application.Initialize();
            return application.GetPublicExtendedApiService<EditingPermissionService>();
        }

        [Fact]
        public async Task UsersWithPermissionsComeFromTheRegionsPermissionsServer()
        {
            using var server = new TestServer();
            // The configuration JSON is set up as the first answer and the user list as the
            // second, in the order the requests are expected.
            server.Answer(200, ServiceConfig.Json(server.Port))
                .Answer(200, "[{\"userId\":7,\"userName\":\"jdoe\",\"firstName\":\"Jane\",\"lastName\":\"Doe\"}]");
            AdWebServicesBase.GetInstance().SignIn("someone", TimeSpan.FromMinutes(5));
            try
            {
                var users = (await Service(server).GetUsersWithPermissionsAsync("US", "proj-1", "urn-1", CancellationToken.None)).ToList();

                // The project and model ids are placed into the permissions path as given.
                Assert.Equal("/permissions/ModelService2015/rcm/v1/projects/proj-1/models/urn-1/permissions/users", server.Requests.Last().Url);
                var user = Assert.Single(users);
                // Each field of the JSON entry maps onto the matching user property.
                Assert.Equal((7, "jdoe", "Jane", "Doe"), (user.UserId, user.UserName, user.FirstName, user.LastName));
            }
            finally
            {
                // Signing out in finally keeps a signed-in session from carrying over to other
                // tests even when an assertion fails.
                AdWebServicesBase.GetInstance().SignOut();
            }
        }

        [Fact]
        public async Task FailedStatusBecomesTheMappedException()
        {
            using var server = new TestServer();
            server.Answer(200, ServiceConfig.Json(server.Port)).Answer(404, "{}");
            AdWebServicesBase.GetInstance().SignIn("someone", TimeSpan.FromMinutes(5));
            try
            {
                // A 404 from the relinquish call is turned into CentralModelMissingException.
                await Assert.ThrowsAsync<Autodesk.Revit.Exceptions.CentralModelMissingException>(() =>
                    Service(server).RelinquishUsersAsync("US", "proj-1", "urn-1", new[] { "jdoe" }, CancellationToken.None));
            }
            finally
            {
                AdWebServicesBase.GetInstance().SignOut();
            }
        }
    }
}

/*
 * Tests the management HTTP client against a local TestServer that replays queued answers in order
 * and records each request it receives. Client registers the client with AddManagement, passing
 * signer options that point at the server's port, and resolves it from a new provider. The third
 * test registers through ConfigureOAuth2TwoLeggedClient instead, to show that this setup also
 * yields a working client.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Autodesk.Http.DevPortal;
using Autodesk.Management.Client.Entities.Projects;
using Microsoft.Extensions.DependencyInjection;
using VendorClients.Tests;
using Xunit;

namespace Autodesk.Management.Client.Tests
{
    public class ManagementClientTests
    {
        /// <summary>
        /// Each call builds its own container aimed at the given server.
        /// </summary>
        static IManagementClient Client(TestServer server)
        {
            var services = new ServiceCollection();
            services.AddManagement(TestSigner.Options(server.Port, "management"), ClientDefaultsOptions.GetDefaultOptions("management", null, false, false));
            return services.BuildServiceProvider().GetRequiredService<IManagementClient>();
        }

        [Fact]
        public async Task UpdateProjectSendsProjectAsBodyAndReadsItBack()
        {
            var id = Guid.NewGuid();
            // One queued answer that echoes the project back.
            using var server = new TestServer().Answer(200, $"{{\"id\":\"{id}\",\"name\":\"Tower\",\"version\":\"V12\"}}");

            var response = await Client(server).UpdateProjectAsync(new UpdateProjectRequest { Project = new Project { Id = id, Name = "Tower", Version = ProjectVersion.V12 } });

            var request = server.Requests.Single();
            Assert.Equal("PUT", request.Method);
            Assert.Equal($"/management/api/projects/{id}", request.Url);
            Assert.Equal("Bearer test-token", request.Headers["Authorization"]);
            // The project is sent as the PUT body, with its version enum written as the string
            // "V12".
            Assert.Equal($"{{\"id\":\"{id}\",\"name\":\"Tower\",\"version\":\"V12\"}}", request.Body);
            Assert.Equal(ProjectVersion.V12, response.Project.Version);
        }

        [Fact]
        public async Task GetAllProjectsSplitsLongIdListsAndReportsAFailedChunk()
        {
            // Three answers queued in order, with the middle one failing with status 500.
            using var server = new TestServer()
                .Answer(200, "[{\"name\":\"A\"}]")
                .Answer(500, "{\"message\":\"busy\"}")
                .Answer(200, "[{\"name\":\"C\"}]");
            // 100 ids are more than one request carries, so the client has to split them.
            var ids = Enumerable.Range(0, 100).Select(i => "p" + i).ToList();

            var response = await Client(server).GetAllProjectsAsync(new GetAllProjectsRequest { Ids = ids, VersionFilter = new[] { ProjectVersion.V12, ProjectVersion.V13 } });

            Assert.Equal(3, server.Requests.Count);
            var sent = server.Requests.Select(r => WebUtility.UrlDecode(r.Url.Split("ids=")[1]).Split(',')).ToList();
            // The 100 ids go out in three requests of 45, 45 and 10; sizes are sorted because the
            // test does not fix the order the requests are sent in.
            Assert.Equal(new[] { 10, 45, 45 }, sent.Select(s => s.Length).OrderBy(n => n));
            // Together the chunks carry every id exactly once.
            Assert.Equal(ids.OrderBy(i => i), sent.SelectMany(s => s).OrderBy(i => i));
            // Each chunk repeats the version filter, joined with a comma (encoded %2C) and placed
            // before the ids.
            Assert.All(server.Requests, r => Assert.StartsWith("/management/api/projects?filter%5Bversion%5D=V12%2CV13&ids=", r.Url));
            // The failed chunk's status is reported on the combined response, which still holds
            // the projects from the two chunks that succeeded.
            Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
            Assert.Equal(new[] { "A", "C" }, response.Projects.Select(p => p.Name).OrderBy(n => n));
        }

        [Fact]
        public async Task TheTwoLeggedSetUpResolvesAClientThatSendsRequests()
        {
            var id = Guid.NewGuid();
            using var server = new TestServer().Answer(200, $"{{\"id\":\"{id}\",\"name\":\"Tower\"}}");
            var services = new ServiceCollection();
            // Uses the same signer and default options as Client, through the two-legged OAuth
            // registration.
            services.ConfigureOAuth2TwoLeggedClient<IManagementClient>(TestSigner.Options(server.Port, "management"), ClientDefaultsOptions.GetDefaultOptions("management", null, false, false));

            var response = await services.BuildServiceProvider().GetRequiredService<IManagementClient>().GetProjectAsync(new GetProjectRequest { Id = id });

            Assert.Equal($"/management/api/projects/{id}", server.Requests.Single().Url);
            Assert.Equal("Tower", response.Project.Name);
        }
    }
}

/*
 * Tests the parameters service add-in and its HTTP client against a local TestServer. Client
 * builds the three-legged parameters client through dependency injection. It points the client at
 * the test server over plain HTTP, with retries set to 0 and a fixed user token, so requests carry
 * "Bearer user-token". The Download helpers wrap client calls into a status plus a result. The
 * tests check request URLs and headers, parsed bodies, and how error statuses turn into exceptions
 * or statuses.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Http;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using Microsoft.Extensions.DependencyInjection;
using ParametersServiceDB;
using ParametersServiceDB.Parameters;
using VendorClients.Tests;
using Xunit;

namespace ParametersService.Tests
{
    public class ParametersServiceTests
    {
        /// <summary>
        /// 32 hex digits. The bindings test expects them in the URL as the dashed GUID
        /// 01234567-89ab-cdef-0123-456789abcdef for both the account and the group.
        /// </summary>
        const string Account = "0123456789abcdef0123456789abcdef";
        /// <summary>
        /// The type id embeds the account, which the bindings request reads its account and group
        /// path segments from.
        /// </summary>
        const string TypeId = "parameters.acc." + Account + ":width-1.0.0";

        /// <summary>A parameters client on the project's three-legged registration, pointed at the test server.</summary>
        static IParametersClient Client(TestServer server)
        {
            var sc = new ServiceCollection();
            sc.Configure<ParametersThreeLeggedOptions>(opt =>
            {
                // Every request path is expected to begin with /parameters/v1 from this host's
                // Path.
                opt.RestClientOptions.Host = new UriFragment { Scheme = "http", Host = "127.0.0.1", Port = server.Port, Path = "parameters/v1" };
                opt.Retries = 0;
                // The provider ignores its argument and always yields "user-token". The invalidate
                // callback does nothing.
                opt.DesktopTokenProvider = _ => Task.FromResult("user-token");
                opt.DesktopTokenInvalidate = () => { };
            });
            sc.AddParametersClientThreeLegged();
            return sc.BuildServiceProvider().GetRequiredService<IParametersClient>();
        }

        [Fact]
        public void StartupMakesTheSchemaServerTheActiveServerOfItsService()
        {
            Assert.Equal(ExternalDBApplicationResult.Succeeded, new ParametersServiceDB.Application().OnStartup(new ControlledApplication(new Autodesk.Revit.ApplicationServices.Application())));

            var service = (SingleServerService)ExternalServiceRegistry.GetService(ExternalServices.BuiltInExternalServices.ForgeSchemaService);
            // IsAssignableFrom both asserts the type and returns the server cast to
            // IForgeSchemaServer.
            var server = Assert.IsAssignableFrom<IForgeSchemaServer>(service.GetServer(service.GetActiveServerId()));
            Assert.Equal("ForgeSchemaServer", server.GetName());
        }

        [Fact]
        public async Task SchemaIsDownloadedAsItsJsonText()
        {
            using var server = new TestServer().Answer(200, "{\"id\":\"" + TypeId + "\",\"name\":\"Width\"}");
            using var client = Client(server);

            var result = await Download.GetSchema(client, TypeId, "US");

            // The type id holds ':' characters, so it is expected in the path escaped by
            // Uri.EscapeDataString.
            Assert.Equal("/parameters/v1/schemas/" + Uri.EscapeDataString(TypeId), server.Requests.Single().Url);
            Assert.Equal(DownloadStatus.Success, result.Status);
            Assert.Equal("Width", Newtonsoft.Json.Linq.JObject.Parse(result.Result)["name"].ToString());
        }

        [Fact]
        public async Task BindingsPageIsParsedIntoTheDownloadOptions()
        {
            // Four metadata entries. The category without an id is expected to be dropped.
            // "instance" maps to IsInstance true, isHidden true to Visible false, and the group's
            // id to GroupTypeId.
            using var server = new TestServer().Answer(200, "{\"results\":[{\"id\":\"" + TypeId + "\",\"metadata\":[" +
                "{\"id\":\"categories\",\"value\":[{\"id\":\"autodesk.revit.category.family:walls-1.0.0\"},{\"name\":\"no id\"}]}," +
                "{\"id\":\"instanceTypeAssociation\",\"value\":\"instance\"}," +
                "{\"id\":\"isHidden\",\"value\":true}," +
                "{\"id\":\"group\",\"value\":{\"id\":\"autodesk.parameter.group:geometry-1.0.0\"}}]}]}");
            using var client = Client(server);

            var result = await Download.GetBindings(client, TypeId, "EMEA");

            var request = server.Requests.Single();
            Assert.Equal("/parameters/v1/accounts/01234567-89ab-cdef-0123-456789abcdef/groups/01234567-89ab-cdef-0123-456789abcdef/parameters?ids=" + Uri.EscapeDataString(TypeId), request.Url);
            // The region passed to GetBindings is expected as the x-ads-region header.
            Assert.Equal("EMEA", request.Headers["x-ads-region"]);
            Assert.Equal("Bearer user-token", request.Headers["Authorization"]);
            Assert.Equal(DownloadStatus.Success, result.Status);
            Assert.Equal(new[] { "autodesk.revit.category.family:walls-1.0.0" }, result.Result.CategoryTypeIds);
            Assert.True(result.Result.IsInstance);
            Assert.False(result.Result.Visible);
            Assert.Equal("autodesk.parameter.group:geometry-1.0.0", result.Result.GroupTypeId);
        }

        [Fact]
        public async Task ErrorAnswersBecomeTheirExceptionsAndStatuses()
        {
            // Three answers for three calls: 404 for GetSchema, 403 for GetBindings and 500 for
            // GetSymbolIds, as the assertions below expect.
            using var server = new TestServer().Answer(404, "{}").Answer(403, "{}").Answer(500, "{}");
            using var client = Client(server);

            // Called directly, the client throws on a 404. The Download helpers below turn errors
            // into a status instead.
            await Assert.ThrowsAsync<ResourceNotFoundException>(() => client.GetSchema(TypeId, "US"));
            Assert.Equal(DownloadStatus.AccessDenied, (await Download.GetBindings(client, TypeId, "US")).Status);
            Assert.Equal(DownloadStatus.ServerError, (await Download.GetSymbolIds(client, "autodesk.unit.unit:meters-1.0.0", "US")).Status);
        }
    }
}

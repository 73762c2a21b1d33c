/*
 * Checks two clients registered with two-legged authentication against a loopback server that
 * records requests. Group creation must send user and region headers and report 201 and 409
 * answers as Created and Conflict; the everyone group must be read from the identity path with the
 * given user agent.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.AECDM.ParameterServiceClient;
using Autodesk.AECDM.ParameterServiceClient.Abstractions;
using Autodesk.Extensions.Http.ForgeOAuth;
using Autodesk.Extensions.Http.ForgeTwoLegged;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace ForgeClients.Tests
{
    public class ParameterServiceClientTests
    {
        static readonly Guid Account = Guid.Parse("11111111-2222-3333-4444-555555555555");

        /// <summary>
        /// Shared setup of the two-legged handler and an OAuth client at the loopback address; each
        /// test adds its own client on top.
        /// </summary>
        static IServiceCollection TwoLegged(LoopbackServer server)
        {
            var services = new ServiceCollection().AddLogging()
                .AddForgeTwoLeggedHandlerServices(new ForgeTwoLeggedConfig { AccessKey = "app", Secret = "s", Scope = "data:read" });
            services.AddHttpClient<IForgeOAuthClient, ForgeOAuthClient>(c => c.BaseAddress = new Uri(server.Url));
            return services;
        }

        [Fact]
        public async Task CreateGroupSendsUserAndRegionHeadersAndReportsCreatedThenConflict()
        {
            int calls = 0;
            // The counter makes the first group creation answer 201 and every later one 409.
            using var server = new LoopbackServer(r => r.Path.EndsWith("/groups")
                ? (++calls == 1 ? new Answer { Status = 201, Body = "{\"groupId\":\"grp\"}" } : new Answer { Status = 409, Body = "{\"detail\":\"exists\"}" })
                : null);
            var services = TwoLegged(server);
            services.AddParameterServiceClientTwoLeggedWithUserId(c => c.BaseAddress = new Uri(server.Url + "parameters/"), "U1", "EMEA");
            var client = services.BuildServiceProvider().GetRequiredService<IParameterServiceClient>();

            var created = await client.CreateParameterGroupAsync(Account, "grp", CancellationToken.None);
            var again = await client.CreateParameterGroupAsync(Account, "grp", CancellationToken.None);

            // Takes the second recorded request, which the test expects to be the first group
            // creation.
            var call = server.Seen.ElementAt(1);
            // The account Guid appears in the path in its hyphenated form.
            Assert.Equal("POST /parameters/v1/accounts/11111111-2222-3333-4444-555555555555/groups", call.Method + " " + call.Path);
            Assert.Equal("{\"groupId\":\"grp\"}", call.Body);
            Assert.Equal("Bearer token-1", call.Headers["Authorization"]);
            Assert.Equal("U1", call.Headers["x-ads-user-id"]);
            Assert.Equal("EMEA", call.Headers["x-ads-region"]);
            Assert.Equal(APSCreationStatus.Created, created.Status);
            // The repeated creation is reported as Conflict, not thrown.
            Assert.Equal(APSCreationStatus.Conflict, again.Status);
        }

        [Fact]
        public async Task EveryoneGroupIsReadFromTheIdentityServiceWithTheUserAgent()
        {
            using var server = new LoopbackServer(r => r.Path.StartsWith("/identity/") ? new Answer { Body = "{\"results\":[{\"id\":\"g9\"},{\"id\":\"g10\"}]}" } : null);
            var services = TwoLegged(server);
            services.AddAuthenticationClientTwoLegged(server.Url, "Publisher/1.0");
            var client = services.BuildServiceProvider().GetRequiredService<IAuthernticationClient>();

            var id = await client.GetAccountEveryoneUserGroupIdAsync("t1", CancellationToken.None);

            var call = server.Seen.Last();
            // The tenant goes in the path and the everyone name in a filter query parameter.
            Assert.Equal("/identity/v2/tenants/t1/groups?filter[name]=everyone", call.Path);
            Assert.Equal("Publisher/1.0", call.Headers["User-Agent"]);
            // This client is registered without a region, so no region header is expected.
            Assert.Null(call.Headers["x-ads-region"]);
            // Of the two groups returned, the first one's id is taken.
            Assert.Equal("g9", id);
        }
    }
}

/*
 * Drives the generated parameters client against the one-request test server. The tests check the
 * HTTP method, escaped URL, JSON body and headers it sends, and how it reads a success reply. They
 * also check how it reports a multi-status reply, a no-content reply and a missing required
 * argument.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Autodesk.ParametersV1.Generated.Client;
using NucleusIndexClient.Tests;
using Xunit;

namespace ParametersClient.Tests
{
    public class ParametersV1ClientTests
    {
        static readonly Guid Account = Guid.Parse("11111111-2222-3333-4444-555555555555");

        [Fact]
        public async Task PatchGroupSendsCamelCaseJsonWithoutUnsetFieldsAndReadsTheReply()
        {
            using var server = new TestServer(200, "{\"id\":\"grp\",\"permissions\":{\"read\":{\"groups\":[\"users\"]}}}");
            var permissions = new Permissions { Read = new Read { Groups = new List<string> { "users" } }, Admin = new Admin { Services = new List<string> { "svc" } } };

            // The string "true" ends up as replace=true in the query.
            var reply = await new ParametersV1Client(server.Client).PatchGroupAsync(permissions, "true", Account, "grp");

            Assert.Equal("PATCH", server.Method);
            Assert.Equal("/v1/accounts/11111111-2222-3333-4444-555555555555/groups/grp?replace=true", server.Url);
            Assert.StartsWith("application/json", server.Headers["Content-Type"]);
            // Only Read and Admin were set, so the body holds just those two with camel-case
            // names; unset members are left out rather than sent as null.
            Assert.Equal("{\"read\":{\"groups\":[\"users\"]},\"admin\":{\"services\":[\"svc\"]}}", server.Body);
            Assert.Equal("grp", reply.Id);
            Assert.Contains("users", reply.Permissions.Read.Groups);
        }

        [Fact]
        public async Task AMultiStatusReplyThrowsWithItsBodyForTheCallerToSort()
        {
            const string body = "{\"results\":[],\"errors\":[{\"id\":\"p1\",\"code\":\"404\"}]}";
            using var server = new TestServer(207, body);

            var e = await Assert.ThrowsAsync<ParametersV1ClientException>(() => new ParametersV1Client(server.Client)
                .ListParametersAsync(null, 50, "a,b", Account, "grp", "col/1", null));

            Assert.Equal(207, e.StatusCode);
            Assert.Equal(body, e.Response);
            // Path and query values are escaped: col/1 becomes col%2F1 and a,b becomes a%2Cb.
            Assert.Equal("/v1/accounts/11111111-2222-3333-4444-555555555555/groups/grp/collections/col%2F1/parameters?limit=50&ids=a%2Cb", server.Url);
        }

        [Fact]
        public async Task NoContentEndsADeleteAndAMissingIdIsRefusedBeforeAnyRequest()
        {
            // The server sends no body for 204, so the delete must complete on an empty reply.
            using var server = new TestServer(204);
            var client = new ParametersV1Client(server.Client);
            await client.DeleteCollectionAsync(Account, "grp", "col");
            Assert.Equal("DELETE", server.Method);

            // The server has already answered its only request, so this call can only end through
            // the argument check.
            var e = await Assert.ThrowsAsync<ArgumentNullException>(() => client.DeleteGroupAsync(Account, null));
            Assert.Equal("groupId", e.ParamName);
        }
    }
}

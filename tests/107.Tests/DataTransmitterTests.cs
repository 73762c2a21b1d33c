/*
 * Sends batch requests through the data transmitter as registered with two-legged authentication,
 * against a loopback server that records each request. Transmitter builds the service provider
 * with both the OAuth client and the transmitter pointed at that server; each test sets the
 * server's answers per path and then inspects the requests it saw.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.AECDM.DataTransmitter;
using Autodesk.AECDM.DataTransmitter.Abstractions;
using Autodesk.AECDM.DataTransmitter.Writer;
using Autodesk.AECDM.Http;
using Autodesk.Extensions.Http.ForgeOAuth;
using Autodesk.Extensions.Http.ForgeTwoLegged;
using Autodesk.Extensions.Http.ForgeRetry;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ForgeClients.Tests
{
    public class DataTransmitterTests
    {
        /// <summary>
        /// The id the server returns on job creation, later expected in the chunk path.
        /// </summary>
        const string JobId = "0f8fad5b-d9cb-469f-a165-70867728950e";
        /// <summary>
        /// U1 is expected back as the x-ads-user-id header on the sent chunk.
        /// </summary>
        static readonly AECDSRequestIdentifier Identifier = new AECDSRequestIdentifier { UserId = "U1", ServiceId = "S1", Region = "US" };

        // The transmitter as its callers register it: two-legged, the base address set by the caller.
        static IDataTransmitter Transmitter(LoopbackServer server)
        {
            var services = new ServiceCollection().AddLogging()
                .AddForgeRetryHandlerServices()
                .AddForgeTwoLeggedHandlerServices(new ForgeTwoLeggedConfig { AccessKey = "app", Secret = "s", Scope = "data:write" });
            // The OAuth client shares the loopback address, so token requests are answered by the
            // same server.
            services.AddHttpClient<IForgeOAuthClient, ForgeOAuthClient>(c => c.BaseAddress = new Uri(server.Url));
            // The trailing slash on aecds/ keeps that segment when relative request paths are
            // resolved against the base address.
            services.AddAECDataTransmitterTwoLegged(c => c.BaseAddress = new Uri(server.Url + "aecds/"), null,
                new HttpHeaderContext { WorkflowName = HttpHeaderWorkflowName.Sync, WorkflowId = () => "wf1", ClientId = "Revit", Monitor = false });
            return services.BuildServiceProvider().GetRequiredService<IDataTransmitter>();
        }

        [Fact]
        public async Task PayloadChunkIsSentToTheJobOfTheGroup()
        {
            // Job creation gets 201 with a job in RECEIVING_CHUNKS and maxChunkSize 5, chunk
            // uploads get 202, and other paths get null from the handler.
            using var server = new LoopbackServer(r =>
                r.Path.EndsWith("/batchJobs") ? new Answer { Status = 201, Body = "{\"result\":{\"jobId\":\"" + JobId + "\",\"state\":\"RECEIVING_CHUNKS\",\"mode\":\"ASYNC\",\"maxChunkSize\":5}}" }
                : r.Path.Contains("/chunks") ? new Answer { Status = 202, Body = "{\"message\":\"accepted\"}" } : null);
            var transmitter = Transmitter(server);
            var chunk = new DataTransmitterWriterChunk(5000000, 524288);
            // The add must succeed, or the chunk sent below would carry no element.
            Assert.True(chunk.TryAddUpsertElement("{\"id\":\"e10\",\"components\":{\"name\":\"Basic Wall\"}}"));

            var job = await transmitter.BatchAPICreateJobAsync("hub1", "grp1", null, Identifier, CancellationToken.None);
            // The chunk goes to the job id read from the creation answer.
            var added = await transmitter.BatchAPIAddChunkAsync("hub1", "grp1", job.JobId, chunk.ToJsonString(), Identifier, CancellationToken.None);

            Assert.True(job.IsSuccess);
            Assert.Equal(JobId, job.JobId);
            Assert.Equal(5, job.MaxChunkSize);
            Assert.True(added.IsSuccess);
            var sent = server.Seen.Single(s => s.Path.Contains("/chunks"));
            Assert.Equal("POST", sent.Method);
            // StartsWith, because the path continues past the job id with the chunks segment.
            Assert.StartsWith("/aecds/beta/v3/hubs/hub1/groups/grp1/batchJobs/" + JobId, sent.Path);
            Assert.Equal("Bearer token-1", sent.Headers["Authorization"]);
            Assert.Equal("U1", sent.Headers["x-ads-user-id"]);
            // The body is parsed as JSON before searching, so the chunk must arrive as valid JSON
            // holding the element id.
            Assert.Contains("e10", JToken.Parse(sent.Body).ToString());
        }

        [Fact]
        public async Task RejectedChunkComesBackAsAFailedResponseWithTheServiceStatus()
        {
            using var server = new LoopbackServer(r => r.Path.Contains("/chunks") ? new Answer { Status = 400, Body = "{\"detail\":\"bad chunk\"}" } : null);
            var transmitter = Transmitter(server);

            var added = await transmitter.BatchAPIAddChunkAsync("hub1", "grp1", JobId, "{\"commands\":[]}", Identifier, CancellationToken.None);

            Assert.False(added.IsSuccess);
            // A 400 answer does not throw; it comes back as a failed response carrying the status
            // code.
            Assert.Equal(400, added.Error.StatusCode);
        }

        [Fact]
        public async Task RequestWithoutUserIsRejectedBeforeSending()
        {
            using var server = new LoopbackServer(r => null);
            var transmitter = Transmitter(server);

            // An identifier without a user id fails with ArgumentException, and the next check
            // confirms no chunk request reached the server.
            await Assert.ThrowsAsync<ArgumentException>(() => transmitter.BatchAPIAddChunkAsync("hub1", "grp1", JobId, "{}", new AECDSRequestIdentifier(), CancellationToken.None));
            Assert.DoesNotContain(server.Seen, s => s.Path.Contains("/chunks"));
        }
    }
}

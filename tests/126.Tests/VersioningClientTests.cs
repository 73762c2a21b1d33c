/*
 * Checks the versioning client against a local test server that records each request and plays
 * back queued answers. Client builds the client through dependency injection, with options
 * pointing at the server, no circuit breaker and two retries. Each test can then see the exact
 * path, headers and body sent, and how each status code comes back.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.C4R.Versioning.Client.Entities;
using Autodesk.C4R.Versioning.Client.Requests;
using Autodesk.Http.Fluent.Implementation;
using Microsoft.Extensions.DependencyInjection;
using VendorClients.Tests;
using Xunit;

namespace Autodesk.C4R.Versioning.Client.Tests
{
    public class VersioningClientTests
    {
        static readonly Guid Project = Guid.Parse("11111111-1111-1111-1111-111111111111");
        static readonly Guid Model = Guid.Parse("22222222-2222-2222-2222-222222222222");

        static IVersioningClient Client(TestServer server)
        {
            var services = new ServiceCollection();
            // Sets two retries and clears the circuit breaker; the 401 test depends on a retry
            // taking place.
            services.Configure<VersioningOptions>(o => { o.RestClientOptions = TestSigner.Options(server.Port, "versioning/v1"); o.CircuitBreaker = null; o.Retries = 2; });
            services.AddVersioningDefault();
            return services.BuildServiceProvider().GetRequiredService<IVersioningClient>();
        }

        [Fact]
        public async Task PublishSendsDryRunAndVersionHeadersAndReadsTheResult()
        {
            using var server = new TestServer().Answer(202, $"{{\"ModelGuid\":\"{Model}\",\"Version\":5,\"JobId\":\"job-1\"}}");

            // A dry run publishes with PUT to the latest-version public path. It sends the dry-run
            // flag, API version 2.0 and the request id as headers with an empty JSON string as
            // body, and it reads the version and job id from the 202 answer.
            var response = await Client(server).PublishModelLatestVersion(
                new PublishModelLatestVersionRequest { ProjectId = Project, ModelId = Model, DryRunOnly = true, RequestId = "r-1" }, CancellationToken.None);

            var request = server.Requests.Single();
            Assert.Equal("PUT", request.Method);
            Assert.Equal($"/versioning/v1/projects/{Project}/models/{Model}/versions/latest/public", request.Url);
            Assert.Equal("true", request.Headers[Constants.XAdsDryRun]);
            Assert.Equal("2.0", request.Headers[Constants.XAdsApiVersion]);
            Assert.Equal("r-1", request.Headers[Constants.XAdsRequestId]);
            Assert.Equal("Bearer test-token", request.Headers["Authorization"]);
            Assert.Equal("\"\"", request.Body);
            Assert.Equal(HttpStatusCode.Accepted, response.StatusCode);
            Assert.Equal(5, response.Body.Version);
            Assert.Equal("job-1", response.Body.JobId);
        }

        [Fact]
        public async Task ModelVersionsLeaveOutUnsetOffsetAndErrorBodyBecomesTheException()
        {
            using var server = new TestServer().Answer(404, "{\"title\":\"Not found\",\"detail\":\"No such model\"}");
            // An offset of -1 is left out of the query while the limit of 10 is kept, and this
            // call sends no API version header.
            var request = new GetModelVersionsRequest { ProjectId = Project, ModelId = Model, Criteria = new ModelHistoryQueryCriteria(ModelHistoryOrder.VersionDescending, -1, 10) };

            var error = await Assert.ThrowsAsync<FluentRestException>(() => Client(server).GetModelVersions(request, CancellationToken.None));

            Assert.Equal($"/versioning/v1/projects/{Project}/models/{Model}/history?orderBy=VersionDescending&limit=10", server.Requests.Single().Url);
            Assert.Null(server.Requests.Single().Headers[Constants.XAdsApiVersion]);
            Assert.Equal(HttpStatusCode.NotFound, error.Response.StatusCode);
            // A JSON error body becomes the exception message, with title and detail joined by a
            // colon.
            Assert.Equal("Not found: No such model", error.Message);
        }

        [Fact]
        public async Task ErrorPageThatIsNotJsonStillBecomesTheException()
        {
            // A non-JSON error page still produces the exception, which carries the 502 response.
            using var server = new TestServer().Answer(502, "<html><body>Bad Gateway</body></html>");
            var request = new GetModelVersionsRequest { ProjectId = Project, ModelId = Model, Criteria = new ModelHistoryQueryCriteria(ModelHistoryOrder.VersionDescending, -1, 10) };

            var error = await Assert.ThrowsAsync<FluentRestException>(() => Client(server).GetModelVersions(request, CancellationToken.None));

            Assert.Equal(HttpStatusCode.BadGateway, error.Response.StatusCode);
        }

        [Fact]
        public async Task UnauthorizedAnswerIsRetried()
        {
            // The server answers 401 first and 200 second. Two recorded requests show the 401 was
            // retried once and the second answer was returned.
            using var server = new TestServer().Answer(401, "").Answer(200, "{\"Status\":0}");

            var response = await Client(server).GetJobStatus(new GetJobStatusRequest { ProjectId = Project, ModelId = Model, JobId = Guid.Empty }, CancellationToken.None);

            Assert.Equal(2, server.Requests.Count);
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        }
    }
}

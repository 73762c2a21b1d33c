/*
 * Runs the generated data-service clients against a LocalServer that answers one request with a
 * fixed status and body. Each test builds a client on the server's HttpClient and makes one call.
 * It then awaits Served, so the recorded request is complete, and checks what was sent (method,
 * escaped path, headers, body) and what the client returned or threw. The cases cover path and
 * query escaping under a base path, mapped and unmapped error statuses, a null success body,
 * argument checks, gzip chunk upload, relative monitor URLs, a JSON round trip of a request body
 * and the environment base URLs.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Autodesk.AecDataService.Generated.Client.Internal;
using Autodesk.AecDataService.Generated.Entities;
using Autodesk.AecDataService.Sdk;
using Autodesk.AecDataService.Sdk.Extensions;
using Autodesk.AecDataService.Sdk.extensions;
using Newtonsoft.Json.Linq;
using Xunit;

public class AecDataServiceClientTests
{
    /// <summary>
    /// A fixed job id, so the expected path and the canned response JSON can be built from the same
    /// value and compared as strings.
    /// </summary>
    static readonly Guid JobId = Guid.Parse("0f8fad5b-d9cb-469f-a165-70867728950e");

    [Fact]
    public async Task CreateJobV3_PostsJobUnderTheBasePathAndReadsTheJob()
    {
        // The base path "/aecds/" checks that the client resolves its relative routes under the
        // base address rather than at the host root.
        using var server = new LocalServer(201, "{\"result\":{\"jobId\":\"" + JobId + "\",\"state\":\"RECEIVING_CHUNKS\",\"maxChunkSize\":512}}", "/aecds/");
        var client = new BatchJobsClient(server.Client());

        // "hub 1" and "g/2" hold a space and a slash, so each path value must be escaped as one
        // segment: the space becomes %20 and the slash %2F rather than a new segment, giving the
        // path asserted below.
        var response = await client.CreateJobV3Async("hub 1", "g/2", x_ads_user_id: "user", body: new CreateRestAsyncJobRequestBody { JobMode = JobMode.Async });
        // The server fills Method, Path, Headers and Body on its own task; awaiting Served makes
        // sure they are set before the asserts read them.
        await server.Served;

        Assert.Equal("POST", server.Method);
        Assert.Equal("/aecds/beta/v3/hubs/hub%201/groups/g%2F2/batchJobs", server.Path);
        Assert.Equal("user", server.Headers["x-ads-user-id"]);
        // No region argument was given, so the request must carry no region header at all.
        Assert.Null(server.Headers["region"]);
        // The enum value is written as its upper-case name, not as a number.
        Assert.Equal("ASYNC", (string)JObject.Parse(server.Body)["jobMode"]);
        Assert.Equal(201, response.StatusCode);
        // The outer Result is the parsed response envelope; its Result holds the job itself.
        Assert.Equal(JobId, response.Result.Result.JobId);
        Assert.Equal(JobState.RECEIVING_CHUNKS, response.Result.Result.State);
        Assert.Equal(512, response.Result.Result.MaxChunkSize);
    }

    [Fact]
    public async Task KnownErrorStatus_ThrowsWithTheParsedErrorBody()
    {
        using var server = new LocalServer(404, "{\"detail\":\"no such job\"}");
        // With ReadResponseAsString the client keeps the body text, which is why error.Response
        // can be checked for the detail.
        var client = new BatchJobsClient(server.Client()) { ReadResponseAsString = true };

        // 404 is handled as a known error: the body is parsed into ErrorResponseSchema, and
        // "detail", not a declared member, lands in AdditionalProperties.
        var error = await Assert.ThrowsAsync<AecDataServiceException<ErrorResponseSchema>>(() => client.GetJobV3Async("h", "g", JobId));

        Assert.Equal(404, error.StatusCode);
        Assert.Equal("no such job", error.Result.AdditionalProperties["detail"]);
        Assert.Contains("no such job", error.Response);
    }

    [Fact]
    public async Task UnexpectedStatus_ThrowsWithTheRawBody()
    {
        // 409 is not a status this call maps, so the client throws the untyped exception carrying
        // the raw text and the status in its message.
        using var server = new LocalServer(409, "conflict text");
        var client = new BatchJobsClient(server.Client());

        var error = await Assert.ThrowsAsync<AecDataServiceException>(() => client.CancelJobV3Async("h", "g", JobId));

        Assert.Equal(409, error.StatusCode);
        Assert.Equal("conflict text", error.Response);
        Assert.StartsWith("The HTTP status code of the response was not expected (409).", error.Message);
    }

    [Fact]
    public async Task SuccessWithNullBody_IsAnError()
    {
        // The body parses to a null object; a success status with nothing to return is reported as
        // an exception, not as a null result.
        using var server = new LocalServer(200, "null");
        var client = new BatchJobsClient(server.Client());

        var error = await Assert.ThrowsAsync<AecDataServiceException>(() => client.GetJobV3Async("h", "g", JobId));

        Assert.StartsWith("Response was null which was not expected.", error.Message);
    }

    [Fact]
    public async Task RequiredPathValue_IsChecked()
    {
        // No base address and no server: the null check must throw before any request is
        // attempted.
        var client = new BatchJobsClient(new HttpClient());
        await Assert.ThrowsAsync<ArgumentNullException>(() => client.GetJobV3Async(null, "g", JobId));
        var revisions = new RevisionsClient(new HttpClient());
        await Assert.ThrowsAsync<ArgumentNullException>(() => revisions.GetRevisionsV3Async("h", null));
    }

    [Fact]
    public async Task CompressedChunk_IsSentAsGzipJsonAndFailureCarriesTheStatus()
    {
        byte[] gzip;
        using (var buffer = new MemoryStream())
        {
            // The GZipStream must be disposed before ToArray so its trailer is flushed into the
            // buffer; reading earlier would give a truncated stream.
            using (var zip = new GZipStream(buffer, CompressionMode.Compress))
                zip.Write(Encoding.UTF8.GetBytes("{\"a\":1}"));
            gzip = buffer.ToArray();
        }

        using (var server = new LocalServer(202, "{}", "/aecds/"))
        {
            // The region argument travels as the region header, checked below.
            await new BatchJobsClient(server.Client()).AddChunkV3CompressedAsync("h", "g", JobId, gzip, region: "EMEA");
            await server.Served;
            Assert.Equal("/aecds/beta/v3/hubs/h/groups/g/batchJobs/" + JobId + "/chunks", server.Path);
            // The bytes are already compressed, so the client only labels them as gzip-encoded
            // JSON; LocalServer leaves Body null for gzip.
            Assert.Equal("gzip", server.ContentEncoding);
            Assert.Equal("application/json", server.ContentType);
            Assert.Equal("EMEA", server.Headers["region"]);
        }

        using (var server = new LocalServer(500, "{}"))
        {
            // The V2 compressed upload reports a failing status as HttpRequestException whose
            // message names the status, not as the service exception.
            var error = await Assert.ThrowsAsync<HttpRequestException>(() => new BatchJobsClient(server.Client()).AddChunkV2CompressedAsync("h", "g", JobId, gzip));
            Assert.Contains("InternalServerError", error.Message);
        }
    }

    [Fact]
    public async Task RestoreStatus_KeepsARootRelativeMonitorUrlUnderTheBasePath()
    {
        using (var server = new LocalServer(200, "{\"state\":\"done\"}", "/aecds/"))
        {
            // A relative URI that starts with '/' still ends up under /aecds/, with its query
            // kept, instead of replacing the base path.
            var restore = await new RevisionsClient(server.Client()).GetRestoreStatusAsync(new Uri("/jobs/7?x=1", UriKind.Relative));
            await server.Served;
            Assert.Equal("/aecds/jobs/7?x=1", server.Path);
            Assert.Equal("done", restore.AdditionalProperties["state"]);
        }

        using (var server = new LocalServer(403, "{\"detail\":\"denied\"}"))
        {
            // A failing status check gives the typed error, and Response holds the raw body even
            // without ReadResponseAsString.
            var error = await Assert.ThrowsAsync<AecDataServiceException<ErrorResponseSchema>>(() => new RevisionsClient(server.Client()).GetRestoreStatusAsync(new Uri("jobs/7", UriKind.Relative)));
            Assert.Equal(403, error.StatusCode);
            Assert.Equal("{\"detail\":\"denied\"}", error.Response);
        }
    }

    [Fact]
    public async Task RevisionsPage_SendsCursorAndLimitAndReadsThePage()
    {
        // One revision whose apsJson component has $typeid "t", plus a pagination block with the
        // next cursor.
        using var server = new LocalServer(200, "{\"result\":[{\"id\":\"r1\",\"components\":{\"apsJson\":{\"$typeid\":\"t\",\"$value\":{\"k\":2}}}}],\"pagination\":{\"cursor\":\"next\",\"limit\":1}}", "/aecds/");

        // "c&d" must become c%26d so the ampersand is not read as a parameter separator; the limit
        // is a double and is written as 12.5.
        var page = await new RevisionsClient(server.Client()).GetRevisionsV3Async("h", "g", cursor: "c&d", limit: 12.5);
        await server.Served;

        Assert.Equal("GET", server.Method);
        Assert.Equal("/aecds/beta/v3/hubs/h/groups/g/revisions?cursor=c%26d&limit=12.5", server.Path);
        Assert.Equal("next", page.Result.Pagination.Cursor);
        Assert.Equal("t", Assert.Single(page.Result.Result).Components.ApsJson.Typeid);
    }

    [Fact]
    public void RequestBodyReadFromJson_IsSentBackUnchanged()
    {
        const string json = "{\"groups\":[{\"data\":{\"elementGroupId\":\"x\"}}],\"createLocalParamDefs\":true}";
        var body = Newtonsoft.Json.JsonConvert.DeserializeObject<CreateGroupRequestBodyV2>(json);
        // Deserializing then serializing must give structurally equal JSON: no property dropped or
        // renamed and no defaults added.
        Assert.True(JToken.DeepEquals(JObject.Parse(json), JObject.Parse(Newtonsoft.Json.JsonConvert.SerializeObject(body))));
    }

    [Fact]
    public void BaseUrl_QaSharesTheStagingHostUnderItsOwnPath_AndUnknownEnvironmentsThrow()
    {
        // GetBaseUrl returns a string; parsing it lets host and path be compared separately.
        var staging = new Uri(SdkConfiguration.GetBaseUrl(AecDataServiceEnvironment.Staging));
        var qa = new Uri(SdkConfiguration.GetBaseUrl(AecDataServiceEnvironment.QA));
        Assert.Equal(staging.Host, qa.Host);
        Assert.Equal("/aecds/", staging.AbsolutePath);
        Assert.Equal("/aecds-qa/", qa.AbsolutePath);
        // An enum value outside the known environments must be rejected rather than mapped to some
        // URL.
        Assert.Throws<ArgumentOutOfRangeException>(() => SdkConfiguration.GetBaseUrl((AecDataServiceEnvironment)7));
    }
}

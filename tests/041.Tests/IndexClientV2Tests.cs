/*
 * Tests the index V2 client against a TestServer that answers with one status and body and records
 * the request's method, URL, headers and body. The tests check how arguments become path segments,
 * query strings and headers. They check how each non-success status maps to an IndexException type
 * carrying the status code, that 204 gives null, and that a missing version is refused before any
 * request.
 */
using System;
using System.Threading.Tasks;
using Autodesk.Nucleus.Index.Client.V2;
using Autodesk.Nucleus.Index.Entities.V2;
using Xunit;

namespace NucleusIndexClient.Tests
{
    public class IndexClientV2Tests
    {
        static readonly Guid Project = Guid.Parse("11111111-2222-3333-4444-555555555555");

        [Fact]
        public async Task ListCustomPropertiesBuildsTheRequestAndReadsTheResult()
        {
            using var server = new TestServer(200, "{\"lastModifiedAt\":\"2021-01-01T00:00:00Z\",\"results\":[{\"svf2Id\":7,\"propId\":\"p0000000a\",\"value\":5}]}");
            // Mapping traced: the date becomes modifiedSince in round-trip form with ':' and '+'
            // escaped, 10 becomes limit, and "a b" becomes cursorState a%20b. "since" becomes the
            // if-modified-since header and "US" the x-ads-region header. "urn:v/1" becomes the
            // path segment urn%3Av%2F1, and the null user id leaves x-ads-user-id absent.
            var result = await new IndexClientV2(server.Client).ListCustomPropertiesForVersionAsync(
                null, new DateTimeOffset(2020, 1, 2, 3, 4, 5, TimeSpan.FromHours(1)), 10, "a b", "since", Project, "urn:v/1", "US", null);

            Assert.Equal("GET", server.Method);
            Assert.Equal("/beta/v2/projects/11111111-2222-3333-4444-555555555555/versions/urn%3Av%2F1/custom-properties"
                + "?modifiedSince=2020-01-02T03%3A04%3A05.0000000%2B01%3A00&limit=10&cursorState=a%20b", server.Url);
            Assert.Equal("US", server.Headers["x-ads-region"]);
            Assert.Equal("since", server.Headers["if-modified-since"]);
            Assert.Null(server.Headers["x-ads-user-id"]);
            Assert.Equal("p0000000a", Assert.Single(result.Results).PropId);
        }

        /// <summary>
        /// 304 and 500 give the plain IndexException. 400 carries the parsed
        /// ListCustomPropValuesResponse, and 429 a ResourceError.
        /// </summary>
        [Theory]
        [InlineData(304, typeof(IndexException))]
        [InlineData(400, typeof(IndexException<ListCustomPropValuesResponse>))]
        [InlineData(429, typeof(IndexException<ResourceError>))]
        [InlineData(500, typeof(IndexException))]
        public async Task StatusesOtherThanSuccessThrowTheDocumentedException(int status, Type expected)
        {
            using var server = new TestServer(status, "{\"lastModifiedAt\":\"2021-01-01T00:00:00Z\",\"results\":[]}");
            // ThrowsAnyAsync also accepts derived exceptions, so the exact type is checked
            // separately with IsType.
            var e = await Assert.ThrowsAnyAsync<IndexException>(() => new IndexClientV2(server.Client)
                .ListCustomPropertyValuesForVersionAsync(null, null, null, Project, "urn", null, null));
            Assert.IsType(expected, e);
            Assert.Equal(status, e.StatusCode);
            // The request still went to the values endpoint even though it failed.
            Assert.EndsWith("/custom-properties:values", server.Url);
        }

        [Fact]
        public async Task NoContentGivesNull()
        {
            using var server = new TestServer(204);
            Assert.Null(await new IndexClientV2(server.Client).ListCustomPropertyValuesForVersionAsync(null, null, null, Project, "urn", null, null));
        }

        [Fact]
        public async Task PartialAssignmentIsAResultAndConflictThrowsWithTheFailures()
        {
            // Used for both answers: 207 is read as a partial success, while 409 throws with the
            // same body parsed into the exception's Result.
            const string body = "{\"status\":\"SUCCEEDED_PARTIALLY\",\"lastModifiedAt\":\"2021-01-01T00:00:00Z\",\"errors\":[{\"svf2Id\":3,\"code\":\"c\",\"detail\":\"d\"}]}";
            using (var server = new TestServer(207, body))
            {
                var result = await new IndexClientV2(server.Client).AssignCustomPropValuesToTipVersionOldAsync(
                    null, new AssignCustomPropValuesToTipVersionRequest(), Project, "urn", null, null);
                Assert.Equal("POST", server.Method);
                Assert.EndsWith("/custom-properties", server.Url);
                Assert.Equal("application/json", server.Headers["Content-Type"]);
                // An empty request object is sent as "{}". The 409 case sends a null request,
                // which goes out as "null".
                Assert.Equal("{}", server.Body);
                Assert.Equal(AssignCustomPropValuesToTipVersionResponseStatus.SUCCEEDED_PARTIALLY, result.Status);
            }
            using (var server = new TestServer(409, body))
            {
                var e = await Assert.ThrowsAsync<IndexException<AssignCustomPropValuesToTipVersionResponse>>(() => new IndexClientV2(server.Client)
                    .AssignCustomPropValuesToTipVersionOldAsync(DateTimeOffset.UnixEpoch, null, Project, "urn", null, null));
                Assert.Equal(3, Assert.Single(e.Result.Errors).Svf2Id);
                // The UnixEpoch argument becomes the notModifiedSince query value.
                Assert.EndsWith("?notModifiedSince=1970-01-01T00%3A00%3A00.0000000%2B00%3A00", server.Url);
                Assert.Equal("null", server.Body);
            }
        }

        [Fact]
        public async Task AMissingVersionIsRefusedBeforeAnyRequest()
        {
            // The HttpClient is null too, so getting ArgumentNullException here shows the missing
            // version is checked before any request is made.
            await Assert.ThrowsAsync<ArgumentNullException>(() => new IndexClientV2(null).ListCustomPropertiesForVersionAsync(null, null, null, null, null, Project, null, null, null));
        }
    }
}

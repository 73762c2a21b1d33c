/*
 * Tests the generated repository client against LocalServer, which answers with a fixed status and
 * body and records the method, path, headers and body of the request it receives. When a base path
 * such as "/dm/" is given, request paths start with it; without one they start at "/v3". Each test
 * awaits Served before reading what was recorded. The tests cover path and query escaping, request
 * bodies, batch results, error statuses, null bodies and base URLs per environment.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Autodesk.AecRepository.Elements;
using Autodesk.AecRepository.Elements.Generated.Client.Internal;
using Autodesk.AecRepository.Elements.Generated.Entities;
using Newtonsoft.Json.Linq;
using Xunit;

public class RepositoryAPIsClientTests
{
    [Fact]
    public async Task GetElements_EscapesThePathSendsTheQueryAndReadsThePage()
    {
        // Answers with one element and a next cursor, served under "/dm/".
        using var server = new LocalServer(200, "{\"results\":{\"elements\":[{\"id\":\"e1\"}]},\"pagination\":{\"nextCursorState\":\"n\"}}", "/dm/");
        var client = new RepositoryAPIsClient(server.Client());

        // The project id has a space, the document urn a colon and slash, the cursor an ampersand
        // and equals sign, and limit a fraction, so every escaping rule is exercised.
        var page = await client.RepositoryGetElementsAsync("p 1", "urn:a/b", limit: 12.5, cursorState: "x&y=z", region: "EMEA");
        await server.Served;

        Assert.Equal("GET", server.Method);
        // Path segments are percent-encoded (space %20, colon %3A, slash %2F), query values
        // escaped, and 12.5 is written with a dot.
        Assert.Equal("/dm/v3/projects/p%201/documents/urn%3Aa%2Fb/elements?limit=12.5&cursorState=x%26y%3Dz", server.Path);
        // The region is sent as a header, and the user-id header is left out when none is given.
        Assert.Equal("EMEA", server.Headers["region"]);
        Assert.Null(server.Headers["x-ads-user-id"]);
        Assert.Equal("e1", Assert.Single(page.Results.Elements).Id);
        Assert.Equal("n", page.Pagination.NextCursorState);
    }

    [Fact]
    public async Task GetElements_WithoutQueryValues_SendsNoQuestionMark()
    {
        using var server = new LocalServer(200, "{}", "/dm/");

        // With no optional arguments, the path carries no query string.
        await new RepositoryAPIsClient(server.Client()).RepositoryGetElementsAsync("p", "d");
        await server.Served;

        Assert.Equal("/dm/v3/projects/p/documents/d/elements", server.Path);
    }

    [Fact]
    public async Task ReferencingItems_PostsTheRequestBody()
    {
        using var server = new LocalServer(200, "{\"results\":[{\"itemId\":\"urn:x\"}],\"pagination\":{\"nextPost\":{\"body\":{\"cursorState\":\"c2\"}}}}", "/dm/");
        // Scope is an enum that must serialise as its camelCase name.
        var request = new GetReferencingItemsRequest { Scope = GetReferencingItemsRequestScope.IncludeLinkedAndExternal, MediaType = new List<string> { "m" }, CursorState = "c1" };

        var response = await new RepositoryAPIsClient(server.Client()).GetReferencingItemsAsync(request, "p", "d");
        await server.Served;

        Assert.Equal("POST", server.Method);
        // The action name is appended to the document segment after a colon.
        Assert.Equal("/dm/v3/projects/p/documents/d:get-referencing-items", server.Path);
        var body = JObject.Parse(server.Body);
        Assert.Equal("includeLinkedAndExternal", (string)body["scope"]);
        Assert.Equal("m", (string)body["mediaType"][0]);
        Assert.Equal("c1", (string)body["cursorState"]);
        // itemId is read as a Uri.
        Assert.Equal(new Uri("urn:x"), Assert.Single(response.Results).ItemId);
        Assert.Equal("c2", response.Pagination.NextPost.Body.CursorState);
    }

    [Fact]
    public async Task BatchGet_SendsOneEntryPerIdAndKeepsEachResultsFields()
    {
        using var server = new LocalServer(200, "{\"results\":{\"a\":{\"status\":200,\"body\":{}}}}");
        var request = new BatchGetRequest();
        // One entry keyed "a" with no fields set.
        request.Elements.Add("a", new BatchGetItemRequest());

        var response = await new RepositoryAPIsClient(server.Client()).RepositoryBatchGetElementsAsync("p", "d", request);
        await server.Served;

        Assert.Equal("/v3/projects/p/documents/d/elements:batch-get", server.Path);
        // An empty item request serialises as an empty object under its key.
        Assert.Equal("{\"elements\":{\"a\":{}}}", server.Body);
        // Fields the result type does not declare are kept in AdditionalProperties; Json.NET reads
        // the integer status as a long, hence 200L.
        Assert.Equal(200L, response.Results["a"].AdditionalProperties["status"]);
    }

    /// <summary>
    /// 401 and 404 parse the body into ErrorResponseSchema and throw the generic exception; 418
    /// throws the plain one.
    /// </summary>
    [Theory]
    [InlineData(401, true)]
    [InlineData(404, true)]
    [InlineData(418, false)]
    public async Task ErrorStatuses_Throw(int status, bool parsed)
    {
        using var server = new LocalServer(status, "{\"detail\":\"d\"}");

        // ThrowsAny, because the typed exception derives from AecRepositoryException.
        var error = await Assert.ThrowsAnyAsync<AecRepositoryException>(() => new RepositoryAPIsClient(server.Client()).RepositoryGetElementsAsync("p", "d"));

        Assert.Equal(status, error.StatusCode);
        Assert.Equal(parsed, error is AecRepositoryException<ErrorResponseSchema>);
    }

    [Fact]
    public async Task SuccessWithNullBody_IsAnError()
    {
        // A 200 with a JSON null body still throws.
        using var server = new LocalServer(200, "null");
        var error = await Assert.ThrowsAsync<AecRepositoryException>(() => new RepositoryAPIsClient(server.Client()).RepositoryGetElementsAsync("p", "d"));
        Assert.StartsWith("Response was null which was not expected.", error.Message);
    }

    [Fact]
    public void BaseUrl_QaSharesTheStagingHost_AndUnknownEnvironmentsThrow()
    {
        // QA shares the staging host and differs only by its "/dm-qa" path; an undefined enum
        // value throws ArgumentOutOfRangeException.
        var staging = new Uri(SdkConfiguration.GetBaseUrl(AecRepositoryEnvironment.Staging));
        var qa = new Uri(SdkConfiguration.GetBaseUrl(AecRepositoryEnvironment.QA));
        Assert.Equal(staging.Host, qa.Host);
        Assert.Equal("/dm-qa", qa.AbsolutePath);
        Assert.Throws<ArgumentOutOfRangeException>(() => SdkConfiguration.GetBaseUrl((AecRepositoryEnvironment)9));
    }
}

/*
 * Drives the server end to end over HTTP. A randomized study runs to completion, and each result
 * row must match the rectangle graph's area and perimeter for its width and height. A paused study
 * resumes and still yields 500 distinct result ids. A deleted study answers 404, and health
 * reports no running studies. Bad requests answer with a REVIEW_INPUTS error body. ServerTests
 * shares one Server fixture. ShutdownTests builds its own Server because it stops it.
 */
using System.Globalization;
using System.Net;
using Newtonsoft.Json.Linq;

namespace GenerativeDesignServer.Tests;

/// <summary>
/// xunit runs the tests of one class one after another on this single fixture. Every test that
/// submits a study waits for it to reach Complete, which is what HealthCountsRunningStudies relies
/// on to see zero running studies.
/// </summary>
public class ServerTests(Server server) : IClassFixture<Server>
{
    [Fact]
    public async Task RandomizeStudyRunsToResultsTheWorkersComputeFromItsInputs()
    {
        var id = await server.SubmitAsync(4);
        await server.WaitForAsync(id, s => (string)s["status"]! == "Complete");

        var (status, study) = await server.SendAsync(HttpMethod.Get, $"studies/{id}/result");
        Assert.Equal(HttpStatusCode.OK, status);
        var results = study["results"]!;
        // Each result row lists the goals first and then the variables, so row[0] is Area, row[1]
        // is Perimeter, row[2] is Width and row[3] is Height.
        Assert.Equal(["Area", "Perimeter"], results["goals"]!.Values<string>());
        Assert.Equal(["Width", "Height"], results["variables"]!.Values<string>());
        Assert.Equal(4, results["solutions"]!.Count());
        foreach (var row in results["solutions"]!)
        {
            var (area, perimeter, width, height) = ((double)row[0]!, (double)row[1]!, (double)row[2]!, (double)row[3]!);
            Assert.InRange(width, 1, 10);
            Assert.Contains(height, new[] { 1d, 2, 3, 4, 5 });
            // For example, width 2.5 and height 3 must give area 7.5 and perimeter 11, compared to
            // 9 decimal places.
            Assert.Equal(width * height, area, 9);
            Assert.Equal(2 * (width + height), perimeter, 9);
        }

        var (definitionStatus, definition) = await server.SendAsync(HttpMethod.Get, $"studies/{id}/definition");
        Assert.Equal("RandomizeStudy", (string)definition["method"]!);
        var (_, list) = await server.SendAsync(HttpMethod.Get, "studies");
        Assert.Contains(id, list.Select(s => (string)s["id"]!));
        // Asks for the image of the first result. The rectangle graph produces no image, so the
        // answer is a 404 carrying "has no image".
        var (imageStatus, image) = await server.SendAsync(HttpMethod.Get, $"results/{results["ids"]![0]}/image");
        Assert.Equal(HttpStatusCode.NotFound, imageStatus);
        Assert.Contains("has no image", (string)image["detail"]!);
    }

    [Fact]
    public async Task PausedStudyResumesAndFinishesEverySolutionOnce()
    {
        var id = await server.SubmitAsync(500);
        // Waiting until at least one generation has started means the pause lands partway through
        // the 500 solutions.
        await server.WaitForAsync(id, s => (string)s["status"]! == "Running" && (int)s["currentGeneration"]! > 0);

        var (pauseStatus, paused) = await server.SendAsync(HttpMethod.Put, $"studies/{id}/pause");
        Assert.Equal(HttpStatusCode.OK, pauseStatus);
        Assert.Equal("Paused", (string)paused["status"]!);
        // While the study is still pausing, resume answers 429: try again.
        var (resumeStatus, resumed) = await server.SendAsync(HttpMethod.Put, $"studies/{id}/resume");
        for (var i = 0; i < 50 && resumeStatus == HttpStatusCode.TooManyRequests; i++)
        {
            await Task.Delay(100);
            (resumeStatus, resumed) = await server.SendAsync(HttpMethod.Put, $"studies/{id}/resume");
        }
        Assert.Equal(HttpStatusCode.OK, resumeStatus);
        // A current generation between 1 and 499 shows the study was stopped before its end and
        // keeps its progress when it resumes.
        Assert.InRange((int)resumed["currentGeneration"]!, 1, 499);
        Assert.Equal("Queued", (string)resumed["status"]!);
        await server.WaitForAsync(id, s => (string)s["status"]! == "Complete");
        var (_, study) = await server.SendAsync(HttpMethod.Get, $"studies/{id}/result");
        var ids = study["results"]!["ids"]!.Values<string>().ToList();
        // The result must hold 500 distinct ids after the pause and resume.
        Assert.Equal(500, ids.Distinct().Count());
    }

    [Fact]
    public async Task DeletedStudyIsGone()
    {
        var id = await server.SubmitAsync(2);
        await server.WaitForAsync(id, s => (string)s["status"]! == "Complete");

        var (status, _) = await server.SendAsync(HttpMethod.Delete, $"studies/{id}");
        Assert.Equal(HttpStatusCode.OK, status);
        // After a successful delete, the same id is no longer found.
        var (after, _) = await server.SendAsync(HttpMethod.Get, $"studies/{id}");
        Assert.Equal(HttpStatusCode.NotFound, after);
    }

    [Fact]
    public async Task HealthCountsRunningStudies()
    {
        var (status, health) = await server.SendAsync(HttpMethod.Get, "health");
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Equal(0, (int)health["runningStudies"]!);
    }

    [Theory]
    [InlineData("GET", "studies/6f0c1d52-0000-0000-0000-000000000000", null, 404, "Can't find task with id 6f0c1d52-0000-0000-0000-000000000000")]
    [InlineData("PUT", "studies/6f0c1d52-0000-0000-0000-000000000000/resume", null, 404, "Can't find task")]
    [InlineData("POST", "run", "{\"method\":\"ShuffleStudy\",\"target\":{\"path\":\"x\"}}", 400, "Batch type body is invalid")]
    [InlineData("POST", "run", "{\"method\":\"RandomizeStudy\",\"solutions\":2}", 400, "Batch type body is invalid")]
    public async Task ErrorsAnswerWithAnErrorResponse(string method, string path, string? body, int status, string detail)
    {
        var (answer, error) = await server.SendAsync(new HttpMethod(method), path, body);

        Assert.Equal(status, (int)answer);
        Assert.Equal("REVIEW_INPUTS", (string)error["type"]!);
        Assert.Contains(detail, (string)error["detail"]!);
    }
}

public class ShutdownTests
{
    [Fact]
    public async Task ShutdownStopsTheServer()
    {
        var server = new Server();
        // The server keeps a lock file in its data directory while it runs.
        Assert.True(File.Exists(Path.Combine(server.DataPath, "refinery.lck")));

        var (status, _) = await server.SendAsync(HttpMethod.Post, "shutdown?immediate_stop=true");

        Assert.Equal(HttpStatusCode.OK, status);
        // An immediate stop makes Main return, so the run task ends within 30 seconds. This server
        // is never disposed, so it does not get the second shutdown request that Dispose would
        // send.
        Assert.True(server.Run.Wait(TimeSpan.FromSeconds(30)));
    }
}

/*
 * Runs the server's own entry point inside the test process on a long-running task. Command-line
 * arguments fix the loopback port, a fresh temporary data directory, the worker host executable
 * beside the tests, a single worker, its start port and shutdown support. The constructor returns
 * only once the health endpoint answers. Tests then call SendAsync for a status plus parsed JSON,
 * SubmitAsync to post a seeded randomized study of the rectangle graph, and WaitForAsync to poll
 * that study until a predicate holds. Dispose posts shutdown and waits for the entry point's task
 * to end.
 */
using System.Net;
using System.Net.Sockets;
using GenerativeDesignServer;
using Newtonsoft.Json.Linq;

namespace GenerativeDesignServer.Tests;

/// <summary>
/// The server program run in this process on 127.0.0.1 and a free port, with one worker started
/// from the host program beside the tests. It is given its application name, so that its
/// controllers are found although the test host is the entry assembly.
/// </summary>
public sealed class Server : IDisposable
{
    /// <summary>
    /// Backslashes become forward slashes because this path is pasted unescaped into the JSON text
    /// in SubmitAsync, where a backslash would begin a JSON escape.
    /// </summary>
    public static readonly string Graph = Path.Combine(AppContext.BaseDirectory, "rectangle.json").Replace("\\", "/");

    public Server()
    {
        // The server port and the worker start port come from two separate probes.
        var port = FreePort();
        DataPath = Directory.CreateTempSubdirectory("design-studies").FullName;
        var host = Path.Combine(AppContext.BaseDirectory, OperatingSystem.IsWindows() ? "VisualProgrammingHost.exe" : "VisualProgrammingHost");
        string[] args =
        [
            "--applicationName=GenerativeDesignServer", $"--GD:Port={port}", $"--Kestrel:Endpoints:Http:Url=http://127.0.0.1:{port}", $"--GD:AppDataPath={DataPath}",
            $"--GD:Dynamo:ExecutablePath={host}", "--GD:Dynamo:ProcessCount=1", $"--GD:Dynamo:StartPort={FreePort()}", "--GD:EnableShutdown=true"
        ];
        // The collection expression `[args]` wraps the string array as the single element of the
        // object array, so Main receives the whole array as one parameter instead of having it
        // spread.
        var entryPoint = typeof(RefineryState).Assembly.EntryPoint!;
        // LongRunning gives the blocking Main its own thread rather than holding a thread-pool
        // thread for the life of the fixture.
        Run = Task.Factory.StartNew(() => entryPoint.Invoke(null, [args]), TaskCreationOptions.LongRunning);
        Http = new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{port}/v1/") };
        // Up to 100 tries, 200 ms apart, which is about 20 seconds plus request time. The loop
        // stops early if Main has already returned or thrown, and then falls through to the
        // exception below.
        for (var i = 0; i < 100 && !Run.IsCompleted; i++)
        {
            try
            {
                // A refused connection surfaces through `.Result` as an AggregateException, which
                // the catch treats as "not ready yet".
                Http.GetAsync("health").Result.EnsureSuccessStatusCode();
                return;
            }
            catch (AggregateException)
            {
                Thread.Sleep(200);
            }
        }
        throw new InvalidOperationException("The server did not start");
    }

    public HttpClient Http { get; }

    public string DataPath { get; }

    public Task Run { get; }

    /// <summary>
    /// Binding to port 0 lets the operating system choose a free port. The listener is stopped at
    /// once so that the port is released for the server.
    /// </summary>
    public static int FreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    /// <summary>
    /// Non-success statuses are returned to the caller rather than thrown. An empty response body
    /// becomes a JSON null token instead of a parse error.
    /// </summary>
    public async Task<(HttpStatusCode status, JToken body)> SendAsync(HttpMethod method, string path, string? body = null)
    {
        var request = new HttpRequestMessage(method, path);
        if (body != null)
            request.Content = new StringContent(body, System.Text.Encoding.UTF8, "application/json");
        var response = await Http.SendAsync(request);
        var text = await response.Content.ReadAsStringAsync();
        return (response.StatusCode, text.Length > 0 ? JToken.Parse(text) : JValue.CreateNull());
    }

    /// <summary>A Randomize study of the rectangle graph: Width in [1, 10], Height an integer in [1, 5].</summary>
    public async Task<string> SubmitAsync(int solutions)
    {
        // The `$$` raw string keeps single braces literal as JSON, and only `{{...}}`
        // interpolates. Seed 3 makes the drawn values repeatable between runs.
        var study = $$"""
            {"method":"RandomizeStudy","seed":3,"solutions":{{solutions}},"target":{"path":"{{Graph}}"},"variables":[
              {"nodeId":"9a3e1b2c-0000-0000-0000-00000000a001","name":"Width","value":"4","minValue":1,"maxValue":10,"valueType":"Number"},
              {"nodeId":"9a3e1b2c-0000-0000-0000-00000000a002","name":"Height","value":"3","minValue":1,"maxValue":5,"step":1,"valueType":"Integer"}]}
            """;
        var (status, body) = await SendAsync(HttpMethod.Post, "run", study);
        Assert.Equal(HttpStatusCode.OK, status);
        return (string)body["id"]!;
    }

    /// <summary>
    /// Polls up to 1000 times, 30 ms apart, so the wait is at least 30 seconds before the
    /// TimeoutException. The GET status is not checked, so an error body is passed to the predicate
    /// too.
    /// </summary>
    public async Task<JToken> WaitForAsync(string id, Func<JToken, bool> done)
    {
        for (var i = 0; i < 1000; i++)
        {
            var (_, study) = await SendAsync(HttpMethod.Get, $"studies/{id}");
            if (done(study))
                return study;
            await Task.Delay(30);
        }
        throw new TimeoutException($"study {id} did not get there");
    }

    public void Dispose()
    {
        try
        {
            // `Wait()` wraps a connection failure in an AggregateException. Swallowing it here
            // still lets Dispose go on to wait for the run task.
            Http.PostAsync("shutdown", null).Wait();
        }
        catch (AggregateException)
        {
        }
        // The wait's boolean result is ignored, so a server that is slow to stop does not make
        // disposal throw.
        Run.Wait(TimeSpan.FromSeconds(30));
    }
}

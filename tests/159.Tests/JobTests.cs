/*
 * Checks that a graph run which times out is left open for another try. A loopback TcpListener
 * accepts the connection but never answers, and the HTTP client used by the process wrapper gives
 * up after 200 ms. After one attempt the job's task must still be open and its Timeouts count one
 * below the configured GraphTimeouts.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using GenerativeDesignServer.Configuration;
using GenerativeDesignServer.Dynamo;
using Microsoft.Extensions.Logging.Abstractions;

namespace GenerativeDesignServer.Tests;

public class JobTests
{
    [Fact]
    public async Task AGraphRunThatTimesOutIsRetriedWithinItsBudget()
    {
        // A player that takes the connection and never answers, reached by a client that gives up after 200 ms.
        var player = new TcpListener(IPAddress.Loopback, 0);
        player.Start();
        using var stop = new CancellationTokenSource();
        var settings = new DynamoProcessSettings();
        // A short real process (dotnet --version) stands in for the player process, paired with
        // the listener's port.
        var data = new ProcessData(Process.Start(new ProcessStartInfo("dotnet", "--version") { RedirectStandardOutput = true })!, 0, ((IPEndPoint)player.LocalEndpoint).Port, settings);
        // The stop token is cancelled at the end to release the wrapper.
        var process = new DynamoProcessWrapper(data, NullLogger.Instance, new HttpClient { Timeout = TimeSpan.FromMilliseconds(200) }, stop.Token);
        using var job = new Job(new DynamoJob(new GraphTarget { Path = "graph.dyn" }, [], 0), settings, CancellationToken.None);

        await job.TryExecuteGraphAsync(process, CancellationToken.None);

        Assert.False(job.Task.IsCompleted);
        // One timed-out attempt leaves GraphTimeouts minus one on the job.
        Assert.Equal(settings.GraphTimeouts - 1, job.Timeouts);
        stop.Cancel();
        player.Stop();
    }
}

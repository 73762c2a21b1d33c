/*
 * Runs graph jobs on ProcessCount workers as a background service. ExecuteGraphAsync wraps a job
 * and its token into a queue entry and awaits that entry's task. Each worker takes entries from
 * the shared queue in the order Job.Comparer gives.
 */
using GenerativeDesignServer.Configuration;
using GenerativeDesignServer.Util;
using Microsoft.Extensions.Options;

namespace GenerativeDesignServer.Dynamo;

public interface IDynamoRestService
{
    /// <summary>Evaluates the job's design on a worker; the most urgent queued job goes first.</summary>
    Task<GraphResult> ExecuteGraphAsync(DynamoJob job, CancellationToken cancellationToken);
}

/// <summary>Keeps ProcessCount worker processes running the queued graph jobs.</summary>
public class DynamoRestService(IOptions<GDSettings> settings, IHttpClientFactory httpClientFactory, ILoggerFactory loggerFactory)
    : BackgroundService, IDynamoRestService
{
    private readonly DynamoProcessSettings _settings = settings.Value.Dynamo;
    private readonly RetryQueue<Job> _jobs = new(Job.Comparer);

    public async Task<GraphResult> ExecuteGraphAsync(DynamoJob job, CancellationToken cancellationToken)
    {
        var queued = new Job(job, _settings, cancellationToken);
        await _jobs.EnqueueAsync(queued, cancellationToken);
        // Enqueueing only hands the entry over; the caller's result comes when a worker completes
        // the entry's task.
        return await queued.Task;
    }

    protected override Task ExecuteAsync(CancellationToken stoppingToken)
    {
        // All workers share one Ports object started at StartPort, the queue, the settings and a
        // logger.
        var data = new WorkerSharedData(new Ports(_settings.StartPort), _jobs, _settings, loggerFactory.CreateLogger<DynamoWorker>(), loggerFactory);
        var client = httpClientFactory.CreateClient("DynamoClient");
        // Completes only once every worker's RunAsync has ended.
        return Task.WhenAll(Enumerable.Range(0, _settings.ProcessCount)
            .Select(i => new DynamoWorker(i, client, data).RunAsync(stoppingToken)));
    }
}

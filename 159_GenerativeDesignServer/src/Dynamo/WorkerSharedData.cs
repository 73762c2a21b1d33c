/*
 * Bundles the port allocator, job queue, settings and loggers that every DynamoWorker shares.
 */
using GenerativeDesignServer.Configuration;
using GenerativeDesignServer.Util;
using Microsoft.Extensions.Logging;

namespace GenerativeDesignServer.Dynamo;
internal record WorkerSharedData(
    Ports Ports,
    RetryQueue<Job> Jobs,
    DynamoProcessSettings Settings,
    ILogger<DynamoWorker> Logger,
    ILoggerFactory LoggerFactory);

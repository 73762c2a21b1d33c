/*
 * Logging ids for HTTP events, each mapped through an EventId attribute to a numeric id and a
 * name: retries, circuit-breaker open, trial and reset, and request ids.
 */
using Autodesk.Extensions;

namespace Autodesk.Revit.Issues.Management.Forge;

public enum LogId
{
    [EventId(75001, "HTTPRetry")]
    HttpRetry,

    [EventId(75002, "HTTPCircuitBreakerOpened")]
    HttpCircuitBreakerOpened,

    [EventId(75003, "HTTPCircuitBreakerTrialing")]
    HttpCircuitBreakerTrialing,

    [EventId(75004, "HTTPCircuitBreakerReset")]
    HttpCircuitBreakerReset,

    [EventId(75005, "HTTPRequestId")]
    HttpRequestId,
}

/*
 * ILogger overloads that take a Forge.LogId instead of an EventId, converting it through
 * EventIdEnum into a numeric id and a name before forwarding to the standard Microsoft logging
 * extension methods.
 */
using System.Diagnostics.CodeAnalysis;
using Autodesk.Extensions;
using Microsoft.Extensions.Logging;

namespace Autodesk.Revit.Issues.Management;

[SuppressMessage("Design", "CA1062:Validate arguments of public methods", Justification = "ILogger ensures arguments aren't null")]
public static class LoggerExtensions
{
    /// <summary>
    /// A null logger throws here before any conversion; args pass through unchanged as the message
    /// template's values.
    /// </summary>
    public static void LogTrace(this ILogger logger, Forge.LogId id, string message, params object?[] args)
    {
        Check.IsNotNull(logger, nameof(logger));
        logger.LogTrace(new EventId(EventIdEnum<Forge.LogId>.GetId(id), EventIdEnum<Forge.LogId>.GetName(id)), message, args);
    }
    public static void LogWarning(this ILogger logger, Forge.LogId id, string message, params object?[] args)
    {
        Check.IsNotNull(logger, nameof(logger));
        logger.LogWarning(new EventId(EventIdEnum<Forge.LogId>.GetId(id), EventIdEnum<Forge.LogId>.GetName(id)), message, args);
    }
    /// <summary>
    /// Same as the overload above but attaches the exception to the log entry.
    /// </summary>
    public static void LogWarning(this ILogger logger, Forge.LogId id, Exception ex, string message, params object?[] args)
    {
        Check.IsNotNull(logger, nameof(logger));
        logger.LogWarning(new EventId(EventIdEnum<Forge.LogId>.GetId(id), EventIdEnum<Forge.LogId>.GetName(id)), ex, message, args);
    }
}

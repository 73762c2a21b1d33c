/*
 * Adds a LogDebug overload that tags each debug entry with one shared numeric event id and a name
 * taken from a LogId value.
 */
namespace Autodesk.C4R.Versioning.Client.Logging
{
    using Autodesk.Extensions;
    using Microsoft.Extensions.Logging;

    public static class LoggerExtensions
    {
        public static readonly int VersioningId = 336496501;

        public static void LogDebug(this ILogger logger, LogId id, string message,
            params object[] args)
        {
            Check.IsNotNull(logger, nameof(logger));

            logger.LogDebug(new EventId(VersioningId, Enum<LogId>.ToString<LoggingIdAttribute>(id)), message, args);
        }
    }
}

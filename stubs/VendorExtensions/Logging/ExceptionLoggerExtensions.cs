// Stand-in for the vendor's helper library: ILogger.LogException, an error entry with its exception.
using System;

namespace Microsoft.Extensions.Logging
{
    public static class ExceptionLoggerExtensions
    {
        public static void LogException(this ILogger logger, string message, Exception exception) => logger.LogError(exception, message);
    }
}

// Stand-in for the vendor's logging extensions: call-site loggers, scopes and debug-level exceptions.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Autodesk.Extensions.Logging;

namespace Microsoft.Extensions.Logging
{
    public static class LoggerEventExtensions
    {
        /// <summary>The caller's file and member name go into a scope of the entries written through the result.</summary>
        public static ILogger WithCallSite(this ILogger logger, [CallerMemberName] string member = "", [CallerFilePath] string file = "")
            => logger.WithScope(new Dictionary<string, object> { { "CallSite", System.IO.Path.GetFileNameWithoutExtension(file) + "." + member } });

        public static ILogger WithScope(this ILogger logger, IDictionary<string, object> scope) => new ScopedLogger(logger, scope);

        public static void LogDebugException(this ILogger logger, string message, Exception exception) => logger.LogDebug(exception, message);
    }
}

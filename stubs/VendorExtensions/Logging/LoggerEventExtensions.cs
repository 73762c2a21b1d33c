// Stand-in for the vendor's logging extensions: call-site loggers, scopes and log calls keyed by an enum with EventIdAttribute.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using Microsoft.Extensions.Logging;

namespace Autodesk.Extensions.Logging
{
    public static class LoggerEventExtensions
    {
        /// <summary>The caller's member name goes into a scope of the entries written through the result.</summary>
        public static ILogger WithCallSite(this ILogger logger, [CallerMemberName] string member = "", [CallerFilePath] string file = "")
            => logger.WithScope(new Dictionary<string, object> { { "CallSite", System.IO.Path.GetFileNameWithoutExtension(file) + "." + member } });

        public static ILogger WithScope(this ILogger logger, IDictionary<string, object> scope) => new ScopedLogger(logger, scope);

        public static void LogDebugException(this ILogger logger, string message, Exception exception) => logger.LogDebug(exception, message);

        public static EventId ToEventId(this Enum id)
        {
            var attribute = id.GetType().GetField(id.ToString())?.GetCustomAttribute<Autodesk.Extensions.EventIdAttribute>();
            return attribute == null ? new EventId(Convert.ToInt32(id), id.ToString()) : new EventId(attribute.Id, attribute.Name);
        }

        public static void LogTrace(this ILogger logger, Enum id, string message, params object[] args) => logger.Log(LogLevel.Trace, id.ToEventId(), message, args);

        public static void LogDebug(this ILogger logger, Enum id, string message, params object[] args) => logger.Log(LogLevel.Debug, id.ToEventId(), message, args);

        public static void LogInformation(this ILogger logger, Enum id, string message, params object[] args) => logger.Log(LogLevel.Information, id.ToEventId(), message, args);

        public static void LogWarning(this ILogger logger, Enum id, string message, params object[] args) => logger.Log(LogLevel.Warning, id.ToEventId(), message, args);

        public static void LogWarning(this ILogger logger, Enum id, Exception exception, string message, params object[] args) => logger.Log(LogLevel.Warning, id.ToEventId(), exception, message, args);

        public static void LogError(this ILogger logger, Enum id, Exception exception, string message, params object[] args) => logger.Log(LogLevel.Error, id.ToEventId(), exception, message, args);

        private sealed class ScopedLogger : ILogger
        {
            private readonly ILogger _inner;
            private readonly IDictionary<string, object> _scope;

            public ScopedLogger(ILogger inner, IDictionary<string, object> scope)
            {
                _inner = inner;
                _scope = scope;
            }

            public IDisposable BeginScope<TState>(TState state) where TState : notnull => _inner.BeginScope(state);

            public bool IsEnabled(LogLevel logLevel) => _inner.IsEnabled(logLevel);

            public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
            {
                using (_inner.BeginScope(_scope))
                    _inner.Log(logLevel, eventId, state, exception, formatter);
            }
        }
    }
}

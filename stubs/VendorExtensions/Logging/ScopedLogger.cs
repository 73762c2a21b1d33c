// Stand-in for the vendor's logging extensions: ScopedLogger, a logger that writes each entry inside a given scope.
using System;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;

namespace Autodesk.Extensions.Logging
{
    public sealed class ScopedLogger : ILogger
    {
        private readonly ILogger _inner;
        private readonly IDictionary<string, object> _scope;

        public ScopedLogger(ILogger inner, IDictionary<string, object> scope)
        {
            _inner = inner ?? throw new ArgumentNullException(nameof(inner));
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

/*
 * Writes debug-level log lines marking the entry and exit of a scope, each tagged with a
 * process-wide increasing id and optionally with elapsed time. LogScope owns one stopwatch started
 * at construction, and Time and Start hand it to each Scope. Each Scope records its offset at
 * creation and reports the difference on later lines. Disposing a scope writes its exit line once;
 * Log after that still writes, marked as coming after disposal.
 */
using System.Diagnostics;

namespace GenerativeDesignServer.Util;
public class LogScope
{
    private readonly ILogger _logger;
    private readonly Stopwatch _sw;

    public LogScope(ILogger logger)
    {
        _logger = logger;
        _sw = Stopwatch.StartNew();
    }

    /// <summary>
    /// Untimed: the entry line is written at once, and the exit line is written on dispose using
    /// exitMessage or else message.
    /// </summary>
    public IScope Log(string message, string? exitMessage = null)
        => new Scope(_logger, message, exitMessage);

    public IScope Time(string message, string? exitMessage = null)
        => new Scope(_logger, message, exitMessage, _sw);

    /// <summary>
    /// Timed, with no entry line; only the exit message is logged, on dispose.
    /// </summary>
    public IScope Start(string exitMessage)
        => new Scope(_logger, exitMessage, _sw);

    class Scope : IScope
    {
        /// <summary>
        /// Static, so ids are unique across all scopes and rise in order of creation.
        /// </summary>
        private static long s_id;
        private readonly long _id = Interlocked.Increment(ref s_id);
        private readonly ILogger _logger;
        private readonly Stopwatch? _sw;
        private readonly TimeSpan _start;
        /// <summary>
        /// CompareExchange with equal values serves only as an atomic read of _disposed.
        /// </summary>
        private bool Disposed => Interlocked.CompareExchange(ref _disposed, 0, 0) != 0;
        private int _disposed;
        private string? _exitMessage;

        private Scope(ILogger logger, string? exitMessage)
        {
            _logger = logger;
            _exitMessage = exitMessage;
        }

        public Scope(ILogger logger, string message, string? exitMessage)
            : this(logger, exitMessage ?? message)
        {
            _logger.LogDebug("Scope {id}:Enter: {message}", _id, message);
        }

        /// <summary>
        /// The constructor chain runs first, so the start offset is captured before the entry line
        /// is logged.
        /// </summary>
        public Scope(ILogger logger, string message, string? exitMessage, Stopwatch? stopwatch)
            : this(logger, exitMessage ?? message, stopwatch)
        {
            _logger.LogDebug("Scope {id}:Enter: {message}", _id, message);
        }

        public Scope(ILogger logger, string exitMessage, Stopwatch? stopwatch)
            : this(logger, exitMessage)
        {
            if (stopwatch != null)
            {
                _sw = stopwatch;
                _start = stopwatch.Elapsed;
            }
        }

        private void LogTimed(string prefix, string message)
        {
            // An offset of exactly zero is handled the same as having no stopwatch, and the line
            // carries no elapsed time.
            if (_sw != null && _start != TimeSpan.Zero)
            {
                var elapsed = _sw.Elapsed - _start;
                _logger.LogDebug("Scope {id}:{prefix}:{elapsed}: {message}", _id, prefix, elapsed, message);
            }
            else
            {
                _logger.LogDebug("Scope {id}:{prefix}: {message}", _id, prefix, message);
            }
        }

        public void Log(string message)
        {
            var prefix = Disposed ? "Disp " : "Msg  ";
            LogTimed(prefix, message);
        }

        public void Exit(string exitMessage)
        {
            // Replaces the exit text before disposing; if the scope was already disposed, the new
            // text is never logged.
            _exitMessage = exitMessage;
            Dispose();
        }

        public void Dispose()
        {
            // Only the first Dispose sees 1, so repeated or concurrent disposal logs the exit line
            // once.
            if (Interlocked.Increment(ref _disposed) != 1)
            {
                return;
            }
            LogTimed("Exit ", _exitMessage!);
        }
    }
}
